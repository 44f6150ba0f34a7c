/*
 * A ranged monster. Each frame it syncs its health bar, destroys itself at zero health, finds a
 * target, and then either fires an arrow prefab at the target or walks toward it. Shoot sets
 * elapsedTime to the time of the next allowed shot, and Update reads that to set canShoot.
 * DefineDirection turns the arrow to face the target, and DefineArrowSpeed gives the arrow a
 * velocity of arrowSpeed along the same line.
 */
using UnityEngine;

public class Amazon : Monster
{
    public GameObject arrowPrefab;

    public float arrowSpeed;

    bool canShoot;
    void Update()
    {
        if (Time.time > elapsedTime) canShoot = true;
        else canShoot = false;

        hpSlider.currentHP = currentHP;

        if (currentHP <= 0) Destroy(gameObject);

        UpdateActionImage();

        if (localTarget == null) TryToFindTarget();

        if (localTarget != null)
        {
            if (canShoot && DistanceToTarget() < range)
            {
                Shoot();
            }
            else
            {
                // While reloading, it halts once within range. It only closes in on the target
                // when a shot is ready.
                if (DistanceToTarget() < range) Stop();
                if (canShoot) MoveTo(localTarget);
            }
        }
        else Move();
    }

    public override void Shoot()
    {
        action = Action.attack;
        Stop();
        var arrow = Instantiate(arrowPrefab, transform.position, Quaternion.Euler(DefineDirection(gameObject, localTarget)));
        arrow.GetComponent<Arrow>().target = localTarget;
        arrow.GetComponent<Rigidbody2D>().velocity = DefineArrowSpeed();
        arrow.GetComponent<Arrow>().damage = damage;

        // The target is dropped only if its health is already below zero when the shot is fired;
        // this shot's own arrow has not landed yet.
        if (localTarget.GetComponent<IDamageble>().GetCurrentHP() < 0) localTarget = null;
        
        elapsedTime = Time.time + attackspeed;
    }

    private Vector3 DefineDirection(GameObject shooter, GameObject target)
    {
        Vector3 distanceVector = target.transform.position - shooter.transform.position;
        float angle;

        if (distanceVector.y > 0)
        {
            // The angle is measured from +y toward +x and negated, because a positive z rotation
            // turns counterclockwise. A target at (1, 1) gives z = -45. For targets below the
            // shooter, 180 is added, so (0, -1) gives -180.
            angle = Mathf.Atan(distanceVector.x / distanceVector.y) * 180 / Mathf.PI;

            return new Vector3(0, 0, -angle);
        }
        else
        {
            angle = 180 + Mathf.Atan(distanceVector.x / distanceVector.y) * 180 / Mathf.PI;

            return new Vector3(0, 0, -angle);
        }
    }

    private Vector2 DefineArrowSpeed()
    {
        Vector3 distanceVector = (localTarget.transform.position - transform.position);
        float speedX = arrowSpeed * distanceVector.normalized.x;
        float speedY = arrowSpeed * distanceVector.normalized.y;

        return new Vector2(speedX, speedY);
    }
}
