using UnityEngine;

/// <summary>
/// Multiplies the damage of the enemy's monsters by a factor below 1.
/// </summary>
public class PowerDownElixir : PowerUpElixir
{
    protected override Card.Owner TargetSide(Card.Owner owner)
    {
        return Enemy(owner);
    }

    protected override AudioClip Sound()
    {
        return GameManager.Instanse.powerDown;
    }

    public override void InitiallizeSpellEffect(int level)
    {
        // Divided, so a higher level weakens the enemy more: base 0.8 at level 2 gives 0.67.
        damageMiltiplier = baseDamageMiltiplier / (1f + 0.1f * level);
    }
}
