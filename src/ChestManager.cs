/*
 * Manages a row of reward chest slots whose stages (no chest, placed, opening, ready) are saved in
 * PlayerPrefs under keys prefixed with GameInfo.path. A win adds a chest to the first empty slot.
 * Tapping a placed chest starts opening it if no other chest is opening; tapping a ready chest
 * shows the reward and empties the slot. Opening time is measured in wall-clock seconds since
 * January 1 and saved as startOpeningTime, so the countdown continues while the game is closed.
 * Update marks the opening chest ready once its remaining time drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestManager : MonoBehaviour
{
    public static ChestManager Instance;
    public Transform[] chestPlaces;
    public Image[] chestsImages;
    public GameObject[] chests;
    public GameObject[] chestTimers;

    /// <summary>
    /// While false, a chest is opening; only one chest may open at a time.
    /// </summary>
    public bool canOpen = true;

    /// <summary>
    /// A value of -1 means no chest is opening.
    /// </summary>
    public int openingChestID;
    
    public static float remainingTimeToOpen;

    public float startOpeningTime;

    public GameObject rewardPanel;

    public Sprite chestClosedSprite;
    public Sprite chestOpenedSprite;

    public enum ChestStage { noChest, chestPlaced, opening, ready };
    public ChestStage[] chestStages = new ChestStage[4];
    
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadChests();

        LoadOpeningChestID();

        UpdateChestImages();

        LoadStartOpeningTime();

        // The win flag is cleared and saved at once, so the same win cannot add a second chest on
        // the next load.
        if (GameInfo.win == true)
        {
            AddRewardChest();
            GameInfo.win = false;
            GameInfo.Instance.SaveWinAndWinStreak();
            SaveChests();
        }
    }

    void Update()
    {
        UpdateTimeRemaining();

        // Example: opening takes 3600 s and started at 1000 s. At 4700 s the remaining time is
        // -100, so the chest turns ready and the opening lock is released.
        if (openingChestID > -1 && remainingTimeToOpen < 0)
        {
            chestStages[openingChestID] = ChestStage.ready;
            UpdateChestImages();
            canOpen = true;
            openingChestID = -1;
        }
    }

    public void SaveOpeningChestID()
    {
        PlayerPrefs.SetInt(GameInfo.path + "OpeningChestID", openingChestID);
    }

    public void LoadOpeningChestID()
    {
        openingChestID = PlayerPrefs.GetInt(GameInfo.path + "OpeningChestID", -1);
    }

    public void SaveChests()
    {
        for(int i = 0; i < chests.Length; i++)
        {
            PlayerPrefs.SetInt(string.Format(GameInfo.path + "chestStage{0}", i), (int)chestStages[i]);
        }
    }

    public void LoadChests()
    {
        for(int i = 0;i < chests.Length; i++)
        {
            chestStages[i] = (ChestStage)PlayerPrefs.GetInt(string.Format(GameInfo.path +"chestStage{0}", i), 0);
            // A chest saved mid-opening keeps the lock, so no second chest can start.
            if (chestStages[i] == ChestStage.opening) canOpen = false;
        }
    }

    public void AddRewardChest()
    {
        for(int i = 0; i < chestStages.Length; i++)
        {
            // Only the first empty slot is filled. If every slot is taken, nothing changes apart
            // from a log line.
            if (chestStages[i] == ChestStage.noChest)
            {
                chestStages[i] = ChestStage.chestPlaced;
                break;
            }
            else if (i == chestStages.Length - 1) Debug.Log("There is no free chest places");
        }
        UpdateChestImages();
    }

    private void UpdateChestImages()
    {
        for(int i = 0; i < chestStages.Length; i++)
        {
            switch (chestStages[i])
            {
                case ChestStage.noChest:
                    chests[i].SetActive(false);
                    chestsImages[i].sprite = chestClosedSprite;
                    chestTimers[i].SetActive(false);
                    break;
                case ChestStage.chestPlaced:
                    chests[i].SetActive(true);
                    chestsImages[i].sprite = chestClosedSprite;
                    chestTimers[i].SetActive(false);
                    break;
                case ChestStage.opening:
                    chests[i].SetActive(true);
                    chestsImages[i].sprite = chestClosedSprite;                    
                    chestTimers[i].SetActive(true);
                    break;
                case ChestStage.ready:
                    chests[i].SetActive(true);
                    chestsImages[i].sprite = chestOpenedSprite;
                    chestTimers[i].SetActive(false);
                    break;
            }            
        }
    }

    public void TryOpenChest(int chestID)
    {
        // The ready case runs first and empties the slot, so the second check then fails. One tap
        // never both collects a chest and starts another.
        if (chestStages[chestID] == ChestStage.ready) 
        {
            rewardPanel.SetActive(true);
            RemoveChest(chestID);
        }
        if (chestStages[chestID] == ChestStage.chestPlaced && canOpen) 
        {
            StartOpening(chestID);
            ShowSpeedUpPanel();
            UpdateChestImages();
        }
    }

    public void RemoveChest(int chestID)
    {
        chests[chestID].SetActive(false);
        chestStages[chestID] = ChestStage.noChest;
        if (chestID == openingChestID) openingChestID = -1;
        SaveOpeningChestID();
        UpdateChestImages();
        SaveChests();        
    }

    public void StartOpening(int chestID)
    {
        canOpen = false;
        openingChestID = chestID;
        SaveOpeningChestID();
        chestStages[chestID] = ChestStage.opening;
        SaveChests();

        int yearNow = System.DateTime.Now.Year;

        System.DateTime theFirst = new System.DateTime(yearNow, 1, 1);

        // Seconds since January 1 of the current year, stored as a float.
        startOpeningTime = (float)(System.DateTime.Now - theFirst).TotalSeconds;
        SaveStartOpeningTime();

        SaveOpeningChestID();

        CalculateTimeRamaining();
    }

    public void CalculateTimeRamaining()
    {
        // The full duration is set at once; UpdateTimeRemaining recomputes it from the saved start
        // time on every frame.
        remainingTimeToOpen = GameInfo.timeToOpenChest;
    }

    public void SaveStartOpeningTime()
    {
        PlayerPrefs.SetFloat(GameInfo.path + "startOpeningTime", startOpeningTime);
    }

    public void LoadStartOpeningTime()
    {
        startOpeningTime = PlayerPrefs.GetFloat(GameInfo.path + "startOpeningTime", 0);
    }

    public void UpdateTimeRemaining()
    {
        int yearNow = System.DateTime.Now.Year;

        System.DateTime theFirst = new System.DateTime(yearNow, 1, 1);
        // A start later in the year than now was saved last year: count from last year's first day.
        if ((float)(System.DateTime.Now - theFirst).TotalSeconds < startOpeningTime) theFirst = theFirst.AddYears(-1);
        // Example: a chest started at 1000 s with timeToOpenChest 3600. At 2000 s, 4600 - 2000 =
        // 2600 s remain.
        remainingTimeToOpen = (startOpeningTime + GameInfo.timeToOpenChest) - (float)(System.DateTime.Now - theFirst).TotalSeconds;        
    }

    public void ShowSpeedUpPanel()
    {
        SharingUI.Instance.Show("Open faster?", "-50%", "-50%", result =>
        {
            // Both callbacks move the start time back by half the remaining time. With 2600 s left
            // at 2000 s, the start becomes -300, so on the next frame 3300 - 2000 = 1300 s remain.
            startOpeningTime -= (remainingTimeToOpen / 2);
            SaveStartOpeningTime();
        } ,success => 
        {
            startOpeningTime -= (remainingTimeToOpen / 2);
            SaveStartOpeningTime();
        }     );
    }
}
