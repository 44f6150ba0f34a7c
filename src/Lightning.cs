/*
 * Casts through Summon. GetTargets gathers the enemy units, orders them by distance from the drop
 * point and keeps the nearest repeat of them; each one then takes castleDamage or minionDamage
 * according to its tag. Start saves the configured damages as bases before leveling, and
 * InitiallizeSpellEffect scales from those bases.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Strikes the repeat enemy monsters and towers nearest the drop position: a monster takes
/// minionDamage and a tower castleDamage.
/// </summary>
public class Lightning : SpellCard
{
    public float minionDamage;
    public float baseMinionDamage;
    public float castleDamage;
    public float baseCastleDamage;
    public int repeat;

    public override void Start()
    {
        base.Start();

        // Kept so that leveling again multiplies the configured values, not values that were
        // already scaled.
        baseMinionDamage = minionDamage;
        baseCastleDamage = castleDamage;
        InitiallizeSpellEffect(level);
    }

    public override void Summon(Card.Owner owner, Vector3 position)
    {
        foreach (GameObject target in GetTargets(owner, position))
        {
            if (target.CompareTag("Tower")) target.GetComponent<IDamageble>().TakeDamage(castleDamage);
            else target.GetComponent<IDamageble>().TakeDamage(minionDamage);
        }

        GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.lightning);
        // Only the player's cast starts the card's cooldown.
        if (owner == Card.Owner.player)
        {
            Cooldown();
        }
    }

    List<GameObject> GetTargets(Card.Owner owner, Vector3 position)
    {
        // A radius-12 circle around the origin takes in the whole view, whose corners are about
        // 5.7 units away. The filter below keeps only solid colliders, one per tower or monster.
        Collider2D[] col = Physics2D.OverlapCircleAll(Vector2.zero, 12.0f);

        return col.Where(coll => !coll.isTrigger && GameObgectIsEnemy(coll.gameObject, owner))
            .Select(coll => coll.gameObject)
            .OrderBy(target => (target.transform.position - position).magnitude)
            .Take(repeat)
            .ToList();
    }

    bool GameObgectIsEnemy(GameObject gameObject, Card.Owner owner)
    {
        if (gameObject.CompareTag("Monster")) return gameObject.GetComponent<Monster>().owner != owner;
        if (gameObject.CompareTag("Tower")) return gameObject.GetComponent<Tower>().owner != owner;
        return false;
    }

    public override void InitiallizeSpellEffect(int level)
    {
        // Adds 10% per level to both, e.g. base 50 at level 2 gives 60.
        minionDamage = baseMinionDamage * (1f + 0.1f * level);
        castleDamage = baseCastleDamage * (1f + 0.1f * level);
    }
}
