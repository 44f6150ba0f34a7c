using UnityEngine;

/// <summary>
/// Multiplies the movespeed of the enemy's monsters by a factor below 1.
/// </summary>
public class MoveSpeedDownElixir : MoveSpeedUpElixir
{
    protected override Card.Owner TargetSide(Card.Owner owner)
    {
        return Enemy(owner);
    }

    protected override AudioClip Sound()
    {
        return GameManager.Instanse.movespeedDown;
    }

    public override void InitiallizeSpellEffect(int level)
    {
        // Divided, so a higher level slows the enemy more: base 0.8 at level 2 gives 0.67.
        moveSpeedMiltiplier = baseMoveSpeedMiltiplier / (1f + 0.1f * level);
    }
}
