/*
 * A cannon shot that deals its damage through IDamageble only when it meets its assigned target's
 * non-trigger collider, and then disappears. It self-destructs after three seconds otherwise.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject target;

    public float damage;

    void Start()
    {
        Destroy(gameObject, 3);
    }

    void Update()
    {

    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.Equals(target) && other.isTrigger == false)
        {
            DealDamageToTarget();
            Destroy(gameObject);
        }
    }

    public void DealDamageToTarget()
    {
        target.GetComponent<IDamageble>().TakeDamage(damage);
    }
}
