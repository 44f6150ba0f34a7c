/*
 * Checks the menu scene. The tests cover how saved card levels and the saved deck decide each
 * card's availability and sprite, dragging cards into the deck, the description panel, and the
 * chests earned by wins with their opening timers. Menu input uses raw pixels, because the cards'
 * positions are pixel positions such as (270, 640). Some saves are built through Play.Fresh with
 * keys: C marks a win, and U raises card levels. Others are written straight into PlayerPrefs
 * under GameInfo.path and then loaded with Play.Restart.
 */
using UnityEngine;
using Xunit;
using Stage = ChestManager.ChestStage;
using Availability = CardInfo.CardAvailability;

public class MenuTests
{
    /// <summary>
    /// The menu's card object for an ID, as CardInfo lists it.
    /// </summary>
    static GameObject Card(int id)
    {
        return CardInfo.Instance.Cards[id];
    }

    /// <summary>
    /// Whether the card's first child is active; the tests read it as a mark on the card.
    /// </summary>
    static bool Marked(int id)
    {
        return Card(id).transform.GetChild(0).gameObject.activeSelf;
    }

    [Fact]
    public void MenuOpensOnANewSave()
    {
        Play.Fresh();

        // On a new save card 3 is in the deck but locked, and card 2 is closed.
        Assert.Equal(new[] { 0, 1, 3, 10 }, GameInfo.cardsSelectedIDs);
        Assert.Equal(Availability.locked, CardInfo.Instance.cardAvailabilities[3]);
        Assert.Equal(Availability.closed, CardInfo.Instance.cardAvailabilities[2]);
        Assert.Equal("Dragon", Play.Sprite(Card(3)));
        Assert.Equal("closed minion", Play.Sprite(Card(2)));
        Assert.Equal("closed spell", Play.Sprite(Card(11)));
        Assert.True(Marked(3) && Marked(2));
        Assert.Equal("Dragon", Play.Sprite(CardInfo.Instance.cardsSelected[2]));
    }

    [Fact]
    public void SavedLevelsAndDeckMakeEachCardOpenLockedOrClosed()
    {
        // The prefs are cleared and written before the restart, so the menu loads only these
        // values.
        PlayerPrefs.DeleteAll();
        // Card 2 is saved at level 3 and put in deck slot 0; card 3 is saved at level -1.
        PlayerPrefs.SetInt(GameInfo.path + "cardLevel2", 3);
        PlayerPrefs.SetInt(GameInfo.path + "cardSelected0", 2);
        PlayerPrefs.SetInt(GameInfo.path + "cardLevel3", -1);
        Play.Restart();

        Assert.Equal(Availability.open, CardInfo.Instance.cardAvailabilities[0]);
        Assert.False(Marked(0));
        Assert.Equal(Availability.locked, CardInfo.Instance.cardAvailabilities[2]);
        // Slot 0 now holds card 2, the Giant, in place of card 0, which is open and unmarked.
        Assert.Equal("Giant", Play.Sprite(CardInfo.Instance.cardsSelected[0]));
        // A card in the deck that is not owned shows closed.
        Assert.Equal(Availability.closed, CardInfo.Instance.cardAvailabilities[3]);
        Assert.Equal("closed minion", Play.Sprite(Card(3)));
    }

    [Fact]
    public void DraggingAnOpenCardOntoASlotPutsItInTheDeck()
    {
        // Key U lifts card 2 from level -1 to 0, making it draggable. It is then dragged from its
        // place at (270, 640) to (120, 800), the first deck slot.
        Play.Fresh("key U", "scene menu", "down 270 640", "up 120 800");

        Assert.Equal(new[] { 2, 1, 3, 10 }, GameInfo.cardsSelectedIDs);
        // The new deck is saved as soon as the card is dropped.
        Assert.Equal(2, Play.Pref("cardSelected0"));
        Assert.Equal("Giant", Play.Sprite(CardInfo.Instance.cardsSelected[0]));
        Assert.True(Marked(2));
        Assert.False(Marked(0));
        // After the drop the card is back at its own place in the list.
        Assert.Equal(new Vector3(270, 640, 0), Card(2).transform.position);

        // A locked card cannot be picked, nor, on a new save, can a closed one.
        Play.Restart("down 170 640", "up 220 800");
        // After the restart the deck still starts with card 2, so the press at (170, 640) did not
        // pick a card.
        Assert.Equal(new[] { 2, 1, 3, 10 }, GameInfo.cardsSelectedIDs);
        // On a new save, the card at (470, 640) cannot be moved into the deck either.
        Play.Fresh("down 470 640", "up 320 800");
        Assert.Equal(new[] { 0, 1, 3, 10 }, GameInfo.cardsSelectedIDs);

        // Dropped off the slots, the card goes back to its place.
        Play.Fresh("key U", "scene menu", "down 270 640", "up 300 300");
        // Left at (300, 300), away from every slot.
        Assert.Equal(new Vector3(300, 300, 0), Card(2).transform.position);
        Play.Run("wait 0.3");
        // Partway through the return its y is strictly between the drop point and its place.
        Assert.InRange(Card(2).transform.position.y, 301, 639);
        Play.Run("wait 0.3");
        // It is home after 0.6 s, and the deck is the same as before.
        Assert.Equal(new Vector3(270, 640, 0), Card(2).transform.position);
        Assert.Equal(new[] { 0, 1, 3, 10 }, GameInfo.cardsSelectedIDs);
    }

    [Fact]
    public void ClickingACardDescribesItAtItsLevel()
    {
        // Two presses of U take the Giant, card 2, from -1 to level 1. Pressing and releasing on
        // the same point opens its description instead of dragging it.
        Play.Fresh("key U", "key U", "scene menu", "down 270 640", "up 270 640");

        Assert.True(Play.Find("DescriptionPanel").activeSelf);
        Assert.Equal("Level: 1", Play.Text("Level"));
        Assert.Equal("Giant", Play.Text("Name"));
        Assert.Equal("Giant", Play.Sprite(Play.Find("Image")));
        Assert.Equal("Slow and very strong.", Play.Text("Description"));
        // Health and damage at level 1.
        Assert.Equal("Health: 660", Play.Text("Stat0"));
        Assert.Equal("Damage: 55", Play.Text("Stat2"));
        Assert.Equal("Range: meelee", Play.Text("Stat4"));

        Play.Run("press Back");
        Assert.False(Play.Find("DescriptionPanel").activeSelf);

        // A spell shows its own rows, scaled by its level, and blanks the rest.
        Play.Run("down 170 420", "up 170 420");
        // The card at (170, 420) is a spell; its rows describe the spell, with the empty rows
        // blank.
        Assert.Equal("Damage to castle: 22", Play.Text("Stat0"));
        Assert.Equal("Number of impulses: 3", Play.Text("Stat1"));
        Assert.Equal("", Play.Text("Stat4"));
        // The card at (370, 530) shows its own health row.
        Play.Run("press Back", "down 370 530", "up 370 530");
        Assert.Equal("Health: 88", Play.Text("Stat0"));
    }

    [Fact]
    public void AWinPlacesAChestAndOpensTheLevelsPanel()
    {
        // Key C stores a win, and the next menu uses it up.
        Play.Fresh("key C", "scene menu");

        Assert.Equal(new[] { Stage.chestPlaced, Stage.noChest, Stage.noChest, Stage.noChest }, ChestManager.Instance.chestStages);
        Assert.True(Play.Find("Chest0").activeSelf);
        Assert.False(Play.Find("Chest1").activeSelf);
        Assert.True(Play.Find("LevelsPanel").activeSelf);
        Assert.False(GameInfo.win);
        Assert.Equal(0, Play.Pref("win"));
        // The slot's stage is saved as the enum's int value.
        Assert.Equal((int)Stage.chestPlaced, Play.Pref("chestStage0"));

        // The win is used up: the next menu adds nothing.
        Play.Run("press CloseLevels", "scene menu");
        // After the panel is closed and the menu reopened, slot 1 is still empty.
        Assert.Equal(Stage.noChest, ChestManager.Instance.chestStages[1]);
        Assert.False(Play.Find("LevelsPanel").activeSelf);

        // A later free slot takes the chest without a complaint; with all four full, a win adds no
        // chest and says so once.
        string placing = Play.Output("key C", "scene menu", "key C", "scene menu", "key C", "scene menu");
        // Three more wins fill slots 1 to 3 without the message.
        Assert.DoesNotContain("There is no free chest places", placing);
        string output = Play.Output("key C", "scene menu");
        Assert.All(ChestManager.Instance.chestStages, stage => Assert.Equal(Stage.chestPlaced, stage));
        // The fifth win finds all four slots full; the message appears in exactly one output line.
        Assert.Single(output.Split('\n'), line => line.Contains("There is no free chest places"));
    }

    [Fact]
    public void AWinStoredBeforeARestartStillGivesItsChest()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt(GameInfo.path + "chestStage0", (int)Stage.chestPlaced);
        PlayerPrefs.SetInt(GameInfo.path + "chestStage2", (int)Stage.ready);
        PlayerPrefs.SetInt(GameInfo.path + "win", 1);
        Play.Restart();

        // The stored win goes into slot 1, the first free one. It skips the ready chest in slot 2
        // and leaves slot 3 empty.
        Assert.Equal(new[] { Stage.chestPlaced, Stage.chestPlaced, Stage.ready, Stage.noChest }, ChestManager.Instance.chestStages);
        Assert.True(Play.Find("LevelsPanel").activeSelf);
        // The win flag is cleared once its chest is placed.
        Assert.Equal(0, Play.Pref("win"));
    }

    /// <summary>
    /// Turns the timer text "h:m:s" into seconds; for example, "1:30:00" gives 5400.
    /// </summary>
    static int TimerSeconds(string timer)
    {
        string[] parts = Play.Text(timer).Split(':');
        return int.Parse(parts[0]) * 3600 + int.Parse(parts[1]) * 60 + int.Parse(parts[2]);
    }

    [Fact]
    public void TappingAChestStartsItOpeningAndTheOfferHalvesTheWait()
    {
        Play.Fresh("key C", "scene menu", "key C", "scene menu", "press Chest1");

        Assert.Equal(Stage.opening, ChestManager.Instance.chestStages[1]);
        // Three hours, 10800 s, with 10 s of slack either way.
        Assert.InRange(TimerSeconds("Timer1"), 10790, 10810);
        Assert.True(Play.Find("SharingPanel").activeSelf);
        Assert.Equal("Open faster?", Play.Text("Title"));

        // One chest opens at a time.
        Play.Run("press Chest0");
        // Chest 0 stays placed while chest 1 is opening.
        Assert.Equal(Stage.chestPlaced, ChestManager.Instance.chestStages[0]);

        Play.Run("press Option2");
        Assert.False(Play.Find("SharingPanel").activeSelf);
        // The offer halves what is left, to about 5400 s.
        Assert.InRange(TimerSeconds("Timer1"), 5390, 5410);

        // Option1 halves the wait just as Option2 does.
        Play.Fresh("key C", "scene menu", "press Chest0", "press Option1");
        Assert.InRange(TimerSeconds("Timer0"), 5390, 5410);
    }

    [Fact]
    public void AnOpeningChestSurvivesARestartAndIsReadyWhenItsTimeIsOver()
    {
        Play.Fresh("key C", "scene menu", "press Chest0");
        Play.Restart();
        Assert.Equal(Stage.opening, ChestManager.Instance.chestStages[0]);
        // No other chest can start while this one opens, and this survives the restart.
        Assert.False(ChestManager.Instance.canOpen);

        // Come back once the wait is over.
        PlayerPrefs.SetFloat(GameInfo.path + "startOpeningTime", ChestManager.Instance.startOpeningTime - GameInfo.timeToOpenChest - 10);
        // The saved start is moved back by the full wait plus 10 s before the restart.
        Play.Restart();
        Assert.Equal(Stage.ready, ChestManager.Instance.chestStages[0]);
        Assert.Equal("chest opened", Play.Sprite(Play.Find("Chest0")));
        Assert.True(ChestManager.Instance.canOpen);

        Play.Run("press Chest0");
        Assert.True(Play.Find("RewardPanel").activeSelf);
        Assert.False(Play.Find("Chest0").activeSelf);
        // Claiming a ready chest frees its slot in the save straight away.
        Assert.Equal((int)Stage.noChest, Play.Pref("chestStage0"));
        Play.Run("press CloseReward");
        Assert.False(Play.Find("RewardPanel").activeSelf);

        // A chest started a minute before New Year is a year old.
        Play.Fresh("key C", "scene menu", "press Chest0");
        var newYear = new System.DateTime(System.DateTime.Now.Year, 1, 1);
        // The saved start is last year's length in seconds less 60. For example, 365 × 86400 − 60
        // = 31 535 940.
        PlayerPrefs.SetFloat(GameInfo.path + "startOpeningTime", (float)(newYear - newYear.AddYears(-1)).TotalSeconds - 60);
        Play.Restart();
        Assert.Equal(Stage.ready, ChestManager.Instance.chestStages[0]);
    }

    [Fact]
    public void KeysMarkAWinRaiseTheLevelsAndLogThem()
    {
        Play.Fresh();
        string output = Play.Output("key C", "key U", "key D");

        Assert.True(GameInfo.win);
        Assert.Equal(1, Play.Pref("win"));
        // Key U took card 0 from 0 to 1 and card 2 from -1 to 0.
        Assert.Equal(1, GameInfo.cardLevels[0]);
        Assert.Equal(0, GameInfo.cardLevels[2]);
        Assert.Contains("levelups", output);
        Assert.Contains("Card0 level is 1", output);
        Assert.Contains("Card19 level is 0", output);

        // The raised levels are saved at once and outlast a restart.
        Play.Restart();
        // The levels are read back from the save after the restart.
        Assert.Equal(1, GameInfo.cardLevels[0]);
        Assert.Equal(0, GameInfo.cardLevels[2]);
    }

    [Fact]
    public void AchievementsCountEachConditionThatHolds()
    {
        Play.Fresh();
        // With every card at level 9 and a streak of 5, the five counters read 1, 0, 1, 1, 1.
        for (int i = 0; i < GameInfo.cardLevels.Length; i++) GameInfo.cardLevels[i] = 9;
        GameInfo.winStreak = 5;
        GameInfo.Instance.CheckAchievements();
        Assert.Equal(new[] { 1, 0, 1, 1, 1 }, Progress());

        // Card 8 not owned, card 19 past the top level, a streak of 4: each met condition counts again.
        GameInfo.cardLevels[8] = -1;
        GameInfo.cardLevels[19] = 10;
        GameInfo.winStreak = 4;
        GameInfo.Instance.CheckAchievements();
        // The second check adds one only to counters 2 and 4.
        Assert.Equal(new[] { 1, 1, 1, 2, 1 }, Progress());
    }

    /// <summary>
    /// Reads the five saved counters "achievement1" to "achievement5" under GameInfo.path. A
    /// counter that was never saved reads 0.
    /// </summary>
    static int[] Progress()
    {
        var progress = new int[5];
        for (int i = 0; i < 5; i++) progress[i] = PlayerPrefs.GetInt(GameInfo.path + "achievement" + (i + 1), 0);
        return progress;
    }
}
