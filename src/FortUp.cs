/*
 * A spell that multiplies the maximum and current health of the caster's own towers within 12
 * units of the origin, together with their health bar values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FortUp : SpellCard
{
	public float fortingMiltiplier;
	public float baseFortingMiltiplier;
	public int repeat;

	// Use this for initialization
	public override void Start()
	{
		base.Start();

		baseFortingMiltiplier = fortingMiltiplier;

		InitiallizeSpellEffect(level);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void Summon(Card.Owner owner, Vector3 position)
	{
		List<GameObject> targets = GetTargets(owner);

		FirtingStrike(targets);

		if (owner == Card.Owner.player)
		{
			Cooldown();
		}
	}

	List<GameObject> GetTargets(Card.Owner owner)
	{
		Collider2D[] col = Physics2D.OverlapCircleAll(Vector2.zero, 12.0f);

		// Trigger colliders are excluded, so a tower is picked only through a non-trigger
		// collider.
		List<GameObject> targets = col.Where(coll => GameObgectIsTowerOfOwner(coll.gameObject, owner) && !coll.isTrigger)
			.Select(coll => coll.gameObject).ToList();
		return targets;
	}

	bool GameObgectIsTowerOfOwner(GameObject gameObject, Card.Owner owner)
	{
		if (gameObject.CompareTag("Tower") && gameObject.GetComponent<Tower>().owner == owner)
		{
			return true;
		}
		return false;
	}

	void FirtingStrike(List<GameObject> targets)
	{
		// Applying the multiplier repeat times compounds it: 1.5 with repeat 2 gives 1.5 × 1.5 =
		// 2.25 times the health.
		for (int i = 0; i < repeat; i++)
		{
			foreach (GameObject target in targets)
			{
				target.GetComponent<Tower>().maxHP *= fortingMiltiplier;
				target.GetComponent<Tower>().hpSlider.maxHP *= fortingMiltiplier;
				target.GetComponent<Tower>().hpSlider.gameObject.GetComponent<UnityEngine.UI.Slider>().maxValue *= fortingMiltiplier;
				target.GetComponent<Tower>().hpSlider.gameObject.GetComponent<UnityEngine.UI.Slider>().value *= fortingMiltiplier;
				// Current HP is scaled along with the maximum, so the tower keeps the same health
				// fraction.
				target.GetComponent<Tower>().currentHP *= fortingMiltiplier;
			}
		}
	}

	public override void InitiallizeSpellEffect(int level)
	{
		// The level scales the multiplier itself, so a base of 1.5 at level 2 becomes 1.8.
		fortingMiltiplier = baseFortingMiltiplier * (1f + 0.1f * level);
	}
}
