using UnityEngine;

/// <summary>
/// Multiplies the damage of the caster's monsters. PowerDownElixir turns the same on the enemy.
/// </summary>
public class PowerUpElixir : SpellCard
{
    public float damageMiltiplier;
    public float baseDamageMiltiplier;

    public override void Start()
    {
        base.Start();

        baseDamageMiltiplier = damageMiltiplier;
        InitiallizeSpellEffect(level);
    }

    public override void Summon(Card.Owner owner, Vector3 position)
    {
        foreach (Monster monster in GetMonsters(TargetSide(owner)))
        {
            monster.damage *= damageMiltiplier;
        }

        GameManager.Instanse.PlayOneShotSound(Sound());
        if (owner == Card.Owner.player)
        {
            Cooldown();
        }
    }

    protected virtual Card.Owner TargetSide(Card.Owner owner)
    {
        return owner;
    }

    protected virtual AudioClip Sound()
    {
        return GameManager.Instanse.powerUp;
    }

    public override void InitiallizeSpellEffect(int level)
    {
        // Adds 10% per level, e.g. base 1.5 at level 2 gives 1.8.
        damageMiltiplier = baseDamageMiltiplier * (1f + 0.1f * level);
    }
}
