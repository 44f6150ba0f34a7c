using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster on the board, and the melee monsters' own script; Amazon and Dragon change how it
/// hits and moves. It walks to the enemy castle and fights the enemies its seeing trigger reports
/// on the way. potentialTargets is registered with GameManager for the monster's lifetime.
/// </summary>
public class Monster : MonsterCard, IDamageble
{
    public enum Action { move, stop, attack }
    public Action action;

    public HPslider hpSlider;
    public float currentHP;
    public float elapsedTime;

    /// <summary>
    /// Indexed by Action: what the SpriteRenderer shows while the monster does it.
    /// </summary>
    public Sprite[] actionSprites;

    public GameObject localTarget;
    public GameObject globalTarget;
    public List<GameObject> potentialTargets = new List<GameObject>();

    void Start()
    {
        currentHP = maxHP;
        // The slider's own Start reads both, so they are set first.
        hpSlider.maxHP = maxHP;
        hpSlider.currentHP = currentHP;

        if (owner == Card.Owner.player) globalTarget = GameManager.Instanse.botCaslte;
        else globalTarget = GameManager.Instanse.playerCastle;

        GameManager.AddAsPotentialTarget(potentialTargets);
    }

    void Update()
    {
        // elapsedTime is a Time.time deadline: the next hit may come only after it.
        bool canShoot = Time.time > elapsedTime;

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
                if (DistanceToTarget() < range) Stop();
                if (canShoot) MoveTo(localTarget);
            }
        }
        else Move();
    }

    /// <summary>
    /// Melee hit: the target takes the damage at once, and is dropped once its HP is below zero.
    /// </summary>
    public virtual void Shoot()
    {
        action = Action.attack;
        Stop();
        IDamageble target = localTarget.GetComponent<IDamageble>();
        target.TakeDamage(damage);

        if (target.GetCurrentHP() < 0) localTarget = null;

        elapsedTime = Time.time + attackspeed;
    }

    /// <summary>
    /// Ground path: to the nearer bridge while the river lies between the monster and its castle
    /// target, then straight on to it.
    /// </summary>
    public virtual void Move()
    {
        Transform bridge = GameManager.Instanse.leftBridge;
        if (Distance(GameManager.Instanse.rightBridge) < Distance(bridge)) bridge = GameManager.Instanse.rightBridge;

        if (globalTarget != null && (transform.position.y - bridge.position.y) * (globalTarget.transform.position.y - bridge.position.y) < 0)
        {
            MoveTo(bridge.gameObject);
        }
        else
        {
            MoveTo(globalTarget);
        }
    }

    public void MoveTo(GameObject target)
    {
        // Once the enemy castle has fallen there is nowhere left to walk.
        if (target == null)
        {
            Stop();
            return;
        }
        action = Action.move;
        GetComponent<Rigidbody2D>().velocity = (target.transform.position - transform.position).normalized * movespeed;
    }

    /// <summary>
    /// Keeps the current action, so a monster that stops to attack still shows it.
    /// </summary>
    public void Stop()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    public void UpdateActionImage()
    {
        GetComponent<SpriteRenderer>().sprite = actionSprites[(int)action];
    }

    public void TryToFindTarget()
    {
        // Destroyed targets compare equal to null, so they are dropped before distances are
        // measured.
        potentialTargets.RemoveAll(target => target == null);

        float min = float.MaxValue;
        foreach (GameObject target in potentialTargets)
        {
            float distance = Distance(target.transform);
            if (distance < min)
            {
                localTarget = target;
                min = distance;
            }
        }
    }

    public float DistanceToTarget()
    {
        return Distance(localTarget.transform);
    }

    float Distance(Transform other)
    {
        return (other.position - transform.position).magnitude;
    }

    /// <summary>
    /// Only the solid colliders of enemy monsters and towers become potential targets.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger) return;

        Monster monster = other.GetComponent<Monster>();
        Tower tower = other.GetComponent<Tower>();
        if ((monster != null && monster.owner != owner) || (tower != null && tower.owner != owner))
        {
            potentialTargets.Add(other.gameObject);
        }
    }

    public void TakeDamage(float damage)
    {
        currentHP -= damage;
        hpSlider.OnDamageTaken();
    }

    public float GetCurrentHP()
    {
        return currentHP;
    }

    /// <summary>
    /// Pairs with the registration in Start, and takes this monster out of every other unit's list.
    /// </summary>
    void OnDestroy()
    {
        GameManager.RemoveAsPotentialTarget(potentialTargets);
        GameManager.RemoveAsPotentialTarget(gameObject);
    }
}
