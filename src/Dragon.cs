/*
 * A Monster that syncs its health bar and is destroyed at zero HP. Each frame it shoots a target
 * in range when reloaded, otherwise moves toward it, or heads for globalTarget when no target is
 * found.
 */
using UnityEngine;

public class Dragon : Monster {

	bool canShoot;

	// Update is called once per frame
	void Update () {
		if(Time.time > elapsedTime)
		{
			canShoot = true;
		}
		else
		{
			canShoot = false;
		}

		hpSlider.currentHP = currentHP;

		if(currentHP <= 0)
		{
			Destroy(gameObject);
		}

		UpdateActionImage();

		if(localTarget == null)
		{
			TryToFindTarget();
		}

		if(localTarget != null)
		{
			if(canShoot &&  DistanceToTarget() < range)
			{
				Shoot();
			}
			else
			{
				if( DistanceToTarget() < range )
				{
					Stop();
				}
				if(canShoot)
				{
					MoveTo(localTarget);
				}
			}
		}
		else
		{
			Move();
		}

	}

	public override void Move()
	{
		MoveTo(globalTarget);
	}
}
