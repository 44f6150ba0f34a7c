/*
 * Holds persistent player data in static fields: card levels, the four selected card IDs, the last
 * match result and the win streak. It mirrors this data to PlayerPrefs under keys prefixed with
 * path. Awake keeps the first instance across scene loads, and Start then loads the win data and
 * card levels. Selected cards are loaded only when LoadSelectedCards is called, and
 * SetSelectedCards pushes them into CardPlace slots. CheckAchievements reads the in-memory levels
 * and streak, so the load calls must run first.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    public static GameInfo Instance = null;

    public float bannerHeight;

    public static float timeToOpenChest = 10800;

    /// <summary>
    /// The index is the card ID. Starter cards 0, 1, 3 and 10 default to level 0 and every other
    /// card defaults to -1 (see LoadCardLevels).
    /// </summary>
    public static int[] cardLevels = new int[20];
    public static int[] cardsSelectedIDs = new int[4];

    public static bool win;
    public static int winStreak;

    public static string path = "RoyalHeroes";

    void Awake()
    {
        if(Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Needs a UIManager in the scene: FindObjectOfType returns null without one, and this line
        // then throws. Update repeats the read every frame.
        bannerHeight = FindObjectOfType<UIManager>().bannerHeight;

        LoadWinAndWinStreak();
        LoadCardLevels();
    }
	
	// Update is called once per frame
	void Update ()
    {
        bannerHeight = FindObjectOfType<UIManager>().bannerHeight;

        // Debug shortcut that marks a win and saves it; winStreak is saved unchanged.
        if (Input.GetKey(KeyCode.C))
        {
            win = true;
            SaveWinAndWinStreak();
        }

        // GetKey is true on every frame the key is held, so holding U raises every level by one
        // per frame and saves each time.
        if (Input.GetKey(KeyCode.U))
        {
            for (int i = 0; i < cardLevels.Length; i++)
            {
                cardLevels[i] += 1;
                Debug.Log("levelups");
            }
            SaveCardLevels();
        }

        if (Input.GetKey(KeyCode.D))
        {
            DebugCardLevels();
        }
    }

    void DebugCardLevels()
    {
        for (int i = 0; i < cardLevels.Length; i++)
        {
            Debug.Log(string.Format("Card{0} level is {1}", i, cardLevels[i]));
        }
    }

    // заполнить списки левелов и карт
    public void SetSelectedCards()
    {
        for(int i = 0; i < cardsSelectedIDs.Length; i++)
        {
            CardInfo.Instance.cardsSelected[i].GetComponent<CardPlace>().cardID = cardsSelectedIDs[i];
        }
    }

    // сохранить карты
    public void SaveSelectedCards()
    {
        for(int i = 0; i < cardsSelectedIDs.Length; i++)
        {
            // The key is path plus the slot index, e.g. slot 2 becomes "RoyalHeroescardSelected2".
            // path has no braces, so string.Format only fills in the index.
            PlayerPrefs.SetInt(string.Format(path + "cardSelected{0}",i), cardsSelectedIDs[i]);
        }
    }

    // загрузить карты
    public void LoadSelectedCards()
    {
        for(int i = 0; i < cardsSelectedIDs.Length; i++)
        {
            // On a first run the defaults give the slots card IDs 0, 1, 3 and 10, the same cards
            // LoadCardLevels starts at level 0.
            if(i == 0 || i == 1)
            {
                cardsSelectedIDs[i] = PlayerPrefs.GetInt(string.Format(path + "cardSelected{0}",i), i);
            }

            if(i == 2)
            {
                cardsSelectedIDs[i] = PlayerPrefs.GetInt(string.Format(path + "cardSelected{0}", i), 3);
            }

            if(i == 3)
            {
                cardsSelectedIDs[i] = PlayerPrefs.GetInt(string.Format(path + "cardSelected{0}", i), 10);
            }
        }
    }

    // сохранить левелы карт
    public void SaveCardLevels()
    {
        for (int i = 0; i < cardLevels.Length; i++)
        {
            PlayerPrefs.SetInt(string.Format(path + "cardLevel{0}", i), cardLevels[i]);
        }
    }

    // загрузить левелы карт
    public void LoadCardLevels()
    {
        for (int i = 0; i < cardLevels.Length; i++)
        {
            // Starter cards default to level 0. Every other card stays at -1 until a saved value
            // exists.
            if(i == 0 || i == 1 || i == 3 || i == 10)
            {
                cardLevels[i] = PlayerPrefs.GetInt(string.Format(path + "cardLevel{0}", i), 0);
            }
            else
            {
                cardLevels[i] = PlayerPrefs.GetInt(string.Format(path + "cardLevel{0}", i), -1);
            }
        }
    }

    // save win&winStreak
    public void SaveWinAndWinStreak()
    {
        // PlayerPrefs has no bool type, so win is stored as 1 or 0 and LoadWinAndWinStreak reads
        // any nonzero value back as true.
        if(win) PlayerPrefs.SetInt(path + "win", 1);
        else PlayerPrefs.SetInt(path + "win", 0);

        PlayerPrefs.SetInt(path + "winStreak", winStreak);
    }

    // load win&winStreak
    public void LoadWinAndWinStreak()
    {
        win = PlayerPrefs.GetInt(path + "win", 0) != 0;
        winStreak = PlayerPrefs.GetInt(path + "winStreak", 0);
    }

    /// <summary>
    /// Adds 1 progress for each condition met at call time. This method keeps no record of earlier
    /// calls, so each call adds 1 again while a condition holds.
    /// </summary>
    public void CheckAchievements()
    {
        if(FirstAchievement())
        {
            AchievementsManager.AddProgress("1",1);
        }

        if(SecondAchievement())
        {
            AchievementsManager.AddProgress("2",1);
        }

        if(ThirdAchievement())
        {
            AchievementsManager.AddProgress("3",1);
        }

        if (FourthAchievement())
        {
            AchievementsManager.AddProgress("4",1);
        }

        // A streak of at least five wins.
        if(winStreak > 4)
        {
            AchievementsManager.AddProgress("5",1);
        }
    }

    // new card
    private bool FirstAchievement()
    {
        // True once cards 7, 8 and 9 are all at level 0 or above, i.e. none is still at the -1
        // default.
        if(cardLevels[9] >= 0 && cardLevels[8] >= 0 && cardLevels[7] >= 0)
        {
            return true;
        }

        return false;
    }

    // get a max-level card
    bool SecondAchievement()
    {
        for(int i = 0; i < cardLevels.Length; i++)
        {
            // True when any single card is above level 9, so at level 10 or more.
            if(cardLevels[i] > 9)
            {
                return true;
            }
        }

        return false;
    }

    // all player's cards are max level
    bool ThirdAchievement()
    {
        // Covers indices 0 to 9 of the 20 levels and is true only if each one is 9 or more.
        for (int i = 0; i < cardLevels.Length/2; i++)
        {
            if (cardLevels[i] < 9)
            {
                return false;
            }
        }

        return true;
    }

    // all enemy's cards are max level
    bool FourthAchievement()
    {
        // Covers indices 10 to 19 and uses the same level-9 threshold.
        for (int i = cardLevels.Length/2; i < cardLevels.Length; i++)
        {
            if (cardLevels[i] < 9)
            {
                return false;
            }
        }

        return true;
    }
}
