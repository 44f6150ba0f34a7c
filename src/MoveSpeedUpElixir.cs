using UnityEngine;

/// <summary>
/// Multiplies the movespeed of the caster's monsters. MoveSpeedDownElixir turns the same on the
/// enemy.
/// </summary>
public class MoveSpeedUpElixir : SpellCard
{
    public float moveSpeedMiltiplier;
    public float baseMoveSpeedMiltiplier;

    public override void Start()
    {
        base.Start();

        baseMoveSpeedMiltiplier = moveSpeedMiltiplier;
        InitiallizeSpellEffect(level);
    }

    public override void Summon(Card.Owner owner, Vector3 position)
    {
        foreach (Monster monster in GetMonsters(TargetSide(owner)))
        {
            monster.movespeed *= moveSpeedMiltiplier;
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
        return GameManager.Instanse.movespeedUp;
    }

    public override void InitiallizeSpellEffect(int level)
    {
        // Adds 10% per level, e.g. base 1.5 at level 2 gives 1.8.
        moveSpeedMiltiplier = baseMoveSpeedMiltiplier * (1f + 0.1f * level);
    }
}
