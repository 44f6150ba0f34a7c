/*
 * A spell that hits every Monster-tagged collider within 12 units of the origin, on both sides.
 * For each one it spawns the animation and deals minionDamage, repeated repeat times within the
 * same frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Epidemy : SpellCard
{
	public float minionDamage;
	public float baseMinionDamage;
	public GameObject epidemyAnimation;
	public int repeat;

	// Use this for initialization
	public override void Start()
	{
		base.Start();

		// The base is captured once, so InitiallizeSpellEffect scales from the inspector value: 20
		// at level 5 gives 30.
		baseMinionDamage = minionDamage;

		InitiallizeSpellEffect(level);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void Summon(Card.Owner owner, Vector3 position)
	{
		List<GameObject> targets = GetTargets(owner);

		GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.epidemy);

		EpidemyStrike(targets);

		if (owner == Card.Owner.player)
		{
			Cooldown();
		}
	}

	List<GameObject> GetTargets(Card.Owner owner)
	{
		Collider2D[] col = Physics2D.OverlapCircleAll(Vector2.zero, 12.0f);

		List<GameObject> targets = col.Where(coll => GameObgectIsMonster(coll.gameObject))
			.Select(coll => coll.gameObject).ToList();
		return targets;
	}

	bool GameObgectIsMonster(GameObject gameObject)
	{
		if (gameObject.CompareTag("Monster"))
		{
			return true;
		}
		return false;
	}

	void EpidemyStrike(List<GameObject> targets)
	{
		// All hits land at once: with minionDamage 10 and repeat 3, each monster takes 30 in one
		// call.
		for (int i = 0; i < repeat; i++)
		{
			foreach (GameObject target in targets)
			{
				Instantiate(epidemyAnimation, target.transform.position, Quaternion.identity);
				target.GetComponent<IDamageble>().TakeDamage(minionDamage);
			}
		}
	}

	public override void InitiallizeSpellEffect(int level)
	{
		minionDamage = baseMinionDamage * (1f + 0.1f * level);
	}
}
