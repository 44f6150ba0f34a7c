/*
 * Spell that boosts the caster's cannons. On Summon it gathers trigger colliders tagged Cannon
 * within radius 12 of the world origin whose parent Tower belongs to the caster, and multiplies
 * each cannon's damage. The multiplier grows with card level.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Innovations : SpellCard
{
    public float damageMiltiplier;
    public float baseDamageMiltiplier;
    public int repeat;

    public override void Start()
    {
        base.Start();

        // Stores the inspector value before scaling, so InitiallizeSpellEffect always starts from
        // the unscaled base.
        baseDamageMiltiplier = damageMiltiplier;
        InitiallizeSpellEffect(level);
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public override void Summon(Card.Owner owner, Vector3 position)
    {
        List<GameObject> targets = GetTargets(owner);

        FirtingStrike(targets);

        if(owner == Card.Owner.player)
        {
            // Only a cast by the player starts a cooldown.
            Cooldown();
        }
    }

    List<GameObject> GetTargets(Card.Owner owner)
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(Vector2.zero, 12f);
        List<GameObject> targets = hits.Where(coll => GameObgectIsCannonOfOwner(coll.gameObject,owner)&& coll.isTrigger == true)
                                    .Select(coll => coll.gameObject)
                                    .ToList();
        return targets;
    }

    bool GameObgectIsCannonOfOwner(GameObject gameObject, Card.Owner owner)
    {
        if (gameObject.CompareTag("Cannon") && gameObject.GetComponentInParent<Tower>().owner == owner)
        {
            return true;
        }
        return false;
    }

    void FirtingStrike(List<GameObject> targets)
    {
        // The multiplier is applied repeat times, so the total factor is damageMiltiplier to the
        // power of repeat: 1.8 with repeat 2 gives 3.24.
        for(int i = 0; i < repeat; i++)
        {
            foreach(var target in targets)
            {
                target.GetComponent<Cannon>().damage *= damageMiltiplier;
            }
        }
    }

    public override void InitiallizeSpellEffect(int level)
    {
        // Adds 10% per level: a base of 1.5 at level 2 gives 1.5 × 1.2 = 1.8.
        damageMiltiplier = baseDamageMiltiplier * (1+0.1f*level);
    }
}
