using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the spells. Start takes the card's level, and each spell then rebuilds its effect from
/// the inspector value with InitiallizeSpellEffect.
/// </summary>
public abstract class SpellCard : Card, IPlayable
{
    public virtual void Start()
    {
        level = GameInfo.cardLevels[cardID];
    }

    public abstract void Summon(Card.Owner owner, Vector3 position);

    public abstract void InitiallizeSpellEffect(int level);

    /// <summary>
    /// The monsters of one side, found as the other spells find their targets: the solid colliders
    /// within 12 units of the origin.
    /// </summary>
    protected static List<Monster> GetMonsters(Card.Owner side)
    {
        Collider2D[] col = Physics2D.OverlapCircleAll(Vector2.zero, 12.0f);

        return col.Where(coll => !coll.isTrigger && coll.gameObject.CompareTag("Monster"))
            .Select(coll => coll.GetComponent<Monster>())
            .Where(monster => monster.owner == side)
            .ToList();
    }

    protected static Card.Owner Enemy(Card.Owner owner)
    {
        return owner == Card.Owner.player ? Card.Owner.bot : Card.Owner.player;
    }
}
