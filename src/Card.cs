/*
 * Holds a card's cooldown, level, ID and owner. Cooldown shows the card's overlay and passes it
 * the duration and end time; CooldownSprite then runs the countdown on its own.
 */
using UnityEngine;

public class Card : MonoBehaviour, ICooldownable
{
    public int cooldown;
    public int level;
    public int cardID;
    public GameObject cooldownSprite;

    public enum Owner { bot, player }
    public enum Target { ground, air }
    public Owner owner;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Cooldown()
    {
        cooldownSprite.SetActive(true);
        cooldownSprite.GetComponent<CooldownSprite>().cooldown = cooldown;
        cooldownSprite.GetComponent<CooldownSprite>().elapsedTime = Time.time + cooldown;
    }
}
