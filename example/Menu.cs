/*
 * Builds the menu scene in screen pixels. GameInfo and UIManager come first, then the card
 * collection grid, the four deck slots, the description panel, the drag handler, the levels panel
 * and its opener, the chests and the sharing panel. Panels are built with their buttons and then
 * hidden, and Program.Press refuses a button while its object is inactive. Positions are world
 * coordinates, so a child gets its parent's position again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene, in screen pixels, as Drag reads them: the collection and the deck, the card
/// descriptions, the reward chests.
/// </summary>
public static class Menu
{
    /// <summary>
    /// Shared with Battle, which hands the same height to its own GameInfo and UIManager.
    /// </summary>
    public const float bannerHeight = 100;

    public static void Build()
    {
        // GameInfo wakes and starts first: the other scripts read what it loads.
        Program.Make("GameInfo", null, 0, 0).AddComponent<GameInfo>().bannerHeight = bannerHeight;
        Program.Make("UIManager", null, 0, 0).AddComponent<UIManager>().bannerHeight = bannerHeight;

        CardInfo cardInfo = Program.Make("CardInfo", null, 0, 0).AddComponent<CardInfo>();
        // Twenty cards, one per ID, and four deck slots.
        cardInfo.Cards = new GameObject[20];
        cardInfo.cardsSelected = new GameObject[4];
        cardInfo.cardAvailabilities = new CardInfo.CardAvailability[20];
        cardInfo.openCardSprites = new Sprite[20];
        cardInfo.closedCardMinionSprite = new Sprite("closed minion");
        cardInfo.closedCardSpellSprite = new Sprite("closed spell");
        cardInfo.cardUnavailable = new Sprite("unavailable");
        cardInfo.visibleColor = new Color(0, 0, 0, 0.5f);
        cardInfo.clearColor = new Color(0, 0, 0, 0);
        for (int i = 0; i < 20; i++)
        {
            cardInfo.openCardSprites[i] = new Sprite(Cards.names[i]);
            // Five columns 100 apart and four rows 110 apart: x = 70 + 100·(i % 5) and y = 640 −
            // 110·(i / 5), so card 7 sits at (270, 530). Monsters fill the rows at y 640 and 530,
            // spells those at 420 and 310.
            GameObject card = Program.Make(Cards.names[i], cardInfo.transform, 70 + 100 * (i % 5), 640 - 110 * (i / 5), "Card");
            Program.AddImage(card, Cards.names[i]);
            Program.AddCollider(card, 40, true);
            card.AddComponent<CardPlace>().cardID = i;
            // Child 0: the overlay of a locked or closed card, which stops it being picked.
            GameObject overlay = Program.Make("Overlay", card.transform, card.transform.position.x, card.transform.position.y, "CardCooldown");
            Program.AddImage(overlay, "overlay");
            Program.AddCollider(overlay, 40, true);
            cardInfo.Cards[i] = card;
        }
        for (int i = 0; i < 4; i++)
        {
            // Slots sit at x 120, 220, 320 and 420 along y 800, above the grid; they set
            // cardPlaceID where the grid cards set cardID.
            GameObject slot = Program.Make("Slot" + i, cardInfo.transform, 120 + 100 * i, 800, "AreaAvailability");
            Program.AddImage(slot, "empty slot");
            Program.AddCollider(slot, 40, true);
            slot.AddComponent<CardPlace>().cardPlaceID = i;
            cardInfo.cardsSelected[i] = slot;
        }

        GameObject panel = BuildDescriptionPanel();
        Drag drag = Program.Make("Drag", null, 0, 0).AddComponent<Drag>();
        drag.descriptionPanel = panel;
        // In pixels, the same unit as the positions here.
        drag.epsilonToMoveMouse = 10;

        // CardsPanelOpener reads the win before ChestManager uses it up, so it starts first.
        GameObject levelsPanel = Program.Make("LevelsPanel", null, 270, 480);
        Program.AddText(levelsPanel, "Your cards can level up");
        Program.AddButton("CloseLevels", levelsPanel.transform, 270, 300, () => levelsPanel.SetActive(false));
        levelsPanel.SetActive(false);
        Program.Make("CardsPanelOpener", null, 0, 0).AddComponent<CardsPanelOpener>().levelsPanel = levelsPanel;

        BuildChests();
        BuildSharingUI();
    }

    static GameObject BuildDescriptionPanel()
    {
        GameObject panel = Program.Make("DescriptionPanel", null, 270, 480);
        DescriptionPanel description = panel.AddComponent<DescriptionPanel>();
        // The level, image, name and description stack down the panel from y 760 to 520.
        description.describedCardLevelText = Program.AddText(Program.Make("Level", panel.transform, 270, 760), "");
        description.describedCardImage = Program.AddImage(Program.Make("Image", panel.transform, 270, 650), "");
        description.describedCardNametext = Program.AddText(Program.Make("Name", panel.transform, 270, 560), "");
        description.descriptionText = Program.AddText(Program.Make("Description", panel.transform, 270, 520), "");
        description.characteristicksTexts = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // The stat lines go below in 40-pixel steps, from 460 for i = 0 down to 300 for i = 4.
            description.characteristicksTexts[i] = Program.AddText(Program.Make("Stat" + i, panel.transform, 270, 460 - 40 * i), "");
        }
        description.descriptions = Cards.descriptions;
        Program.AddButton("Back", panel.transform, 270, 220, description.Back);
        // Hidden after its children and Back button exist, so Back is registered but can't be
        // pressed until the panel shows.
        panel.SetActive(false);

        // The cards the panel describes: their scripts hold the stats, which it scales by level.
        GameObject cards = Program.Make("DescribedCards", null, 0, 0);
        // Bare objects holding only card scripts, kept outside the panel; with onBoard false the
        // monster IDs get MonsterCard with their stats.
        description.cards = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            description.cards[i] = Program.Make(Cards.names[i], cards.transform, 0, 0);
            Cards.Add(description.cards[i], i, false);
        }
        return panel;
    }

    static void BuildChests()
    {
        ChestManager chests = Program.Make("ChestManager", null, 0, 0).AddComponent<ChestManager>();
        chests.chestClosedSprite = new Sprite("chest closed");
        chests.chestOpenedSprite = new Sprite("chest opened");
        chests.chests = new GameObject[4];
        chests.chestPlaces = new Transform[4];
        chests.chestsImages = new Image[4];
        chests.chestTimers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Chests sit 120 apart at x 90, 210, 330 and 450 on y 120, each with a timer text 60
            // pixels below.
            GameObject chest = Program.Make("Chest" + i, chests.transform, 90 + 120 * i, 120);
            // A copy made for each iteration: the lambda captures the variable, and capturing i
            // itself would give every chest the loop's final value, 4.
            int chestID = i;
            // The chest object is itself the button, registered under its name, Chest0 to Chest3.
            Program.AddButton(chest, () => ChestManager.Instance.TryOpenChest(chestID));
            chests.chests[i] = chest;
            chests.chestPlaces[i] = chest.transform;
            chests.chestsImages[i] = Program.AddImage(chest, "chest closed");
            chests.chestTimers[i] = Program.Make("Timer" + i, chest.transform, 90 + 120 * i, 60);
            Program.AddText(chests.chestTimers[i], "");
            chests.chestTimers[i].AddComponent<Timer>();
        }
        chests.rewardPanel = Program.Make("RewardPanel", null, 270, 480);
        Program.AddText(chests.rewardPanel, "Your reward");
        Program.AddButton("CloseReward", chests.rewardPanel.transform, 270, 300, () => chests.rewardPanel.SetActive(false));
        chests.rewardPanel.SetActive(false);
    }

    static void BuildSharingUI()
    {
        SharingUI sharing = Program.Make("SharingUI", null, 0, 0).AddComponent<SharingUI>();
        sharing.panel = Program.Make("SharingPanel", sharing.transform, 270, 480);
        sharing.titleText = Program.AddText(Program.Make("Title", sharing.panel.transform, 270, 560), "");
        // AddButton's label is a Text on the button object itself, so this picks up the label to
        // rewrite, which starts as Option1.
        sharing.firstLabelText = Program.AddButton("Option1", sharing.panel.transform, 170, 440, sharing.OnFirstButton).GetComponent<Text>();
        sharing.secondLabelText = Program.AddButton("Option2", sharing.panel.transform, 370, 440, sharing.OnSecondButton).GetComponent<Text>();
        sharing.panel.SetActive(false);
    }
}
