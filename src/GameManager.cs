/*
 * Scene-level hub for a match. It holds inspector references to castles, bridges, card prefabs,
 * slots and sound clips, and keeps a static registry of target lists. Objects register their own
 * potential-target lists, and when an object leaves play RemoveAsPotentialTarget(GameObject)
 * removes it from every registered list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instanse;

    public GameObject awailabilityImages;

    public GameObject playerCastle;
    public GameObject botCaslte;
    public GameObject board;

    public Transform rightBridge;
    public Transform leftBridge;

    public GameObject[] monsters;
    public GameObject[] spellCards;

    public Transform[] cardPlaces;

    public bool fog;
    public Card.Owner fogOwner;

    public static List<List<GameObject>> potentialTargetTrackers;
    
    // звуки спеллов
    public AudioClip lightning;
    public AudioClip earthshake;
    public AudioClip powerUp;
    public AudioClip powerDown;
    public AudioClip movespeedUp;
    public AudioClip movespeedDown;
    public AudioClip epidemy;
    public AudioClip fogSound;
    public AudioClip cannonFire;
    public AudioClip towerDestruction;

    // звуки табличек
    public AudioClip win;
    public AudioClip lose;

    // карта, выбранная из слотов
    public static GameObject cardSelected;

    private void Awake()
    {
        // Each Awake overwrites this, so the last GameManager to wake is the one reachable through
        // Instanse. The registry is also recreated here, which drops any lists registered earlier.
        Instanse = this;
        potentialTargetTrackers = new List<List<GameObject>>();
    }

    // Use this for initialization
    void Start ()
	{	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    public static void AddAsPotentialTarget(List<GameObject> potentialTargets)
    {
        potentialTargetTrackers.Add(potentialTargets);
    }

    public static void RemoveAsPotentialTarget(List<GameObject> potentialTargets)
    {
        // Matches by list reference, not by contents, so passing a copy removes nothing.
        potentialTargetTrackers.Remove(potentialTargets);
    }

    public static void RemoveAsPotentialTarget(GameObject obj)
    {
        foreach (var tracker in potentialTargetTrackers)
        {
            // List.Remove drops only the first occurrence in each list.
            tracker.Remove(obj);
        }
    }

    public void PlayOneShotSound(AudioClip sound)
    {
        // Needs an AudioSource on this same GameObject.
        gameObject.GetComponent<AudioSource>().PlayOneShot(sound);
    }
}
