/*
 * A stationary turret. It collects enemy monsters that enter its trigger, turns toward its current
 * target, and fires bullet prefabs whenever attackspeed has elapsed and the target is within
 * range. Its potentialTargets list is registered with GameManager on Start and unregistered on
 * destroy, so GameManager holds this same list object. When the target is gone or out of range,
 * the turret picks the nearest remaining candidate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cannon : MonoBehaviour
{
    public GameObject bulletPrefab;

    public float bulletSpeed;

    public float damage;

    public float attackspeed;
    public float dps;
    public float range;
    public float elapsedTime;

    public Card.Owner owner;
    public int ownerScale;

    public List<GameObject> potentialTargets;
    public GameObject target;

    public Transform firePlace;

    Timer timer;

    void Start()
    {
        potentialTargets = new List<GameObject>();
        GameManager.AddAsPotentialTarget(potentialTargets);
        // Owner.bot is 0 and Owner.player is 1, so ownerScale is -1 for bot cannons and 0 for
        // player cannons. RotateToTarget therefore offsets a bot cannon's rotation by -180
        // degrees.
        ownerScale = (int)owner - 1;
    }

    void Update()
    {
        RotateToTarget();

        if (Time.time > elapsedTime && target != null)
        {
            if (DistanceToTarget() < range) Shoot();
        }
        // Testing target for null first keeps DistanceToTarget from being called on a missing
        // target.
        if (target == null || (target != null && DistanceToTarget() > range)) TryToFindTarget();
    }

    private void RotateToTarget()
    {
        if (target != null) transform.eulerAngles = new Vector3(0, 0, DefineAngleToTarget() + 180 * ownerScale);
    }

    private float DefineAngleToTarget()
    {
        float angle = 0;        
        float distanceX = (target.transform.position - transform.position).x;
        float distanceY = (target.transform.position - transform.position).y;

        if (distanceY > 0)
        {
            // The angle is measured from +y toward +x and negated, because a positive z rotation
            // turns counterclockwise. A target up and to the right at 45 degrees gives -45, and
            // for targets below the cannon 180 is added first.
            angle = Mathf.Atan(distanceX / distanceY) * 180 / Mathf.PI;         

            return -angle;
        }
        else
        {
            angle = 180 + Mathf.Atan(distanceX / distanceY) * 180 / Mathf.PI; 

            return -angle;
        }
    }

    private void Shoot()
    {
        var bullet = Instantiate(bulletPrefab, firePlace.position, Quaternion.identity);
        bullet.GetComponent<Bullet>().target = target;
        bullet.GetComponent<Rigidbody2D>().velocity = DefineBulletSpeed();
        bullet.GetComponent<Bullet>().damage = damage;

        GameManager.Instanse.PlayOneShotSound(GameManager.Instanse.cannonFire);

        elapsedTime = Time.time + attackspeed;
    }

    private Vector2 DefineBulletSpeed()
    {
        // The bullet's speed is bulletSpeed along the line from the cannon's center, not from
        // firePlace, to the target.
        Vector3 distanceVector = (target.transform.position - transform.position);
        float speedX = bulletSpeed * distanceVector.normalized.x;
        float speedY = bulletSpeed * distanceVector.normalized.y;

        return new Vector2(speedX, speedY);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only non-trigger colliders on Monster-tagged objects owned by the other side are
        // collected. The first one collected becomes the target immediately if no target is set.
        if (other.gameObject.CompareTag("Monster") && other.isTrigger == false)
        {
            if (other.gameObject.GetComponent<Monster>().owner != owner)
            {
                potentialTargets.Add(other.gameObject);
                if (target == null) target = other.gameObject;
            }            
        }
    }

    public void TryToFindTarget()
    {
        // Destroyed monsters compare equal to null in Unity, so they are pruned before distances
        // are measured. The list is pruned in place: it is the one registered with GameManager.
        potentialTargets.RemoveAll(monster => monster == null);
        FindClosestTarget2D(potentialTargets);
    }

    public void FindClosestTarget2D(List<GameObject> potentialMonsterTargets)
    {
        float distance = 0;
        // Candidates 100 units or farther away are never picked. If no candidate is nearer, target
        // keeps its previous value, which may be null or out of range. Example: candidates at
        // distances 4 and 7 select the one at 4.
        float min = 100;
        foreach (GameObject other in potentialMonsterTargets)
        {
            distance = (transform.position - other.transform.position).magnitude;

            if (distance < min)
            {
                target = other;
                min = distance;
            }
        }
    }

    private void OnDestroy()
    {
        GameManager.RemoveAsPotentialTarget(potentialTargets);
    }

    public float DistanceToTarget()
    {
        return (target.transform.position - transform.position).magnitude;
    }
}
