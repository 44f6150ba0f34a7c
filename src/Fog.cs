/*
 * A spell that sets GameManager's fog flag, recording the caster as fogOwner, for duration
 * seconds, which grows by ten percent per level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fog : SpellCard 
{
	public float duration;
	public float baseDuration;
	public int repeat;

	// Use this for initialization
	public override void Start()
	{
		base.Start();

		baseDuration = duration;

		InitiallizeSpellEffect(level);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public override void Summon(Card.Owner owner, Vector3 position)
	{
		StartCoroutine(Fogging(owner));

		GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.fogSound);
		if (owner == Card.Owner.player)
        {
            Cooldown();		
        }		
	}

	public override void InitiallizeSpellEffect(int level)
	{
		duration = baseDuration * (1f + 0.1f * level);
	}

	public IEnumerator Fogging(Card.Owner owner)
    {
		GameManager.Instanse.fog = true;
		GameManager.Instanse.fogOwner = owner;
		yield return new WaitForSeconds(duration);
		// Each coroutine clears the flag on its own timer, so a second cast during fog can be cut
		// short when the first one ends.
		GameManager.Instanse.fog = false;
	}
}
