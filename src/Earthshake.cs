/*
 * A spell that shakes the board and damages every Tower-tagged collider within 12 units of the
 * world origin, whichever side owns it. It strikes in repeat pulses spaced earthshakeFrequency
 * seconds apart, then tweens the board back to the position saved at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Earthshake : SpellCard
{
	public float epsilon;
	public float earthshakeFrequency;
	public float castleDamage;
	public float baseCastleDamage;
	public int repeat;

	Vector3 initialBoardPosition;

	// Use this for initialization
	public override void Start()
	{
		base.Start();

		if(GameManager.Instanse != null)
        {
			initialBoardPosition = GameManager.Instanse.board.transform.position;
		}

		// The inspector value is kept as the base, so level scaling always starts from it: a base
		// of 10 at level 3 gives 10 × 1.3 = 13.
		baseCastleDamage = castleDamage;
		InitiallizeSpellEffect(level);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void Summon(Card.Owner owner, Vector3 position)
	{
		List<GameObject> targets = GetTargets(owner);

		StartCoroutine(EarthshakeStrike(targets));
		GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.earthshake);
		if (owner == Card.Owner.player)
		{
			Cooldown();
		}
	}

	List<GameObject> GetTargets(Card.Owner owner)
	{
		Collider2D[] col = Physics2D.OverlapCircleAll(Vector2.zero, 12.0f);

		List<GameObject> targets = col.Where(coll => GameObgectIsTower(coll.gameObject))
			.Select(coll => coll.gameObject).ToList();
		return targets;
	}

	bool GameObgectIsTower(GameObject gameObject)
	{
		if (gameObject.CompareTag("Tower"))
		{
			return true;
		}
		return false;
	}

	IEnumerator EarthshakeStrike(List<GameObject> targets)
	{
		for (int i = 0; i < repeat; i++)
		{
			Vector3 randomVector = new Vector3(Random.Range(-epsilon, epsilon), Random.Range(-epsilon, epsilon), 0.0f);
			// Offsets add up across pulses, so the board drifts until the final tween restores it.
			GameManager.Instanse.board.transform.position += randomVector;
			foreach (GameObject target in targets)
			{
				// Towers destroyed by an earlier pulse become null and are skipped.
				if (target != null)
				{
					target.GetComponent<IDamageble>().TakeDamage(castleDamage);
				}
			}
			yield return new WaitForSeconds(earthshakeFrequency);		
		}

		LeanTween.move(GameManager.Instanse.board, initialBoardPosition, 0.5f);
	}

	public override void InitiallizeSpellEffect(int level)
	{
		castleDamage = baseCastleDamage * (1f + 0.1f * level);
	}
}
