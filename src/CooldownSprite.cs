/*
 * Drains a card's cooldown image from full to empty over the cooldown, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownSprite : MonoBehaviour
{
    public float elapsedTime;

    public float cooldown;

    void Start()
    {
    }

    void Update()
    {
        if (Time.time < elapsedTime)
        {                                    
                // Example: a cooldown of 5 ending at 15 gives a fill of 0.5 at time 12.5. A zero
                // cooldown ends at once, so this division is never reached with zero.
                GetComponent<Image>().fillAmount = (elapsedTime - Time.time) / cooldown;            
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
