using UnityEngine;

/// <summary>
/// A card that can be played: a monster card summons its monster, a spell card casts its spell.
/// </summary>
public interface IPlayable
{
    void Summon(Card.Owner owner, Vector3 position);
}
