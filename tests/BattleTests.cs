/*
 * Drives battles through the Play helper and Engine.Step, and checks the results on the game's
 * objects, its static state and its saved prefs. Pointer input is in screen pixels. The 540 × 960
 * screen is 10 units high, so there are 96 pixels to a unit, and pixel (270, 480) is the world
 * origin. BattleTests covers the board layout, playing hand cards by drag, monster routes, and
 * fights against towers, arrows and cannons. SpellAndBotTests casts spells directly through
 * IPlayable.Summon, then checks the bot's spawns, its action slots and how a battle ends. Deaths
 * are checked with == null, which holds for destroyed objects.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Owner = Card.Owner;
using Stage = AreaAvailability.FogStage;

public class BattleTests
{
    /// <summary>
    /// The world distance between the component's object and a point, used to track how close a
    /// monster comes to a bridge.
    /// </summary>
    static float Distance(Component a, Vector3 b)
    {
        return (a.transform.position - b).magnitude;
    }

    /// <summary>
    /// Passes only if the velocity is the unit vector toward the point times movespeed, within
    /// 1e-4. It fails for a monster that moves at the right speed in the wrong direction, and for
    /// one that stands still.
    /// </summary>
    static void Heading(Monster monster, Vector3 to)
    {
        Vector3 velocity = monster.GetComponent<Rigidbody2D>().velocity;
        Assert.InRange((velocity - (to - monster.transform.position).normalized * monster.movespeed).magnitude, 0, 1e-4f);
    }

    [Fact]
    public void BattleOpensWithTheLandAboveTheBannerAndTheDeckInHand()
    {
        Play.Fresh("scene battle");

        // The screen is 5.625 x 10 units; half the 100-pixel banner takes 50 / 96 of a unit.
        Transform land = Play.Find("Land").transform;
        // The expected scales work out to 5.625 / 6.5 ≈ 0.865 and (10 − 0.521) / 11.4 ≈ 0.832,
        // each compared to three decimals.
        Assert.Equal(5.625f / 6.5f, land.localScale.x, 3);
        Assert.Equal((10 - 50 / 96f) / 11.4f, land.localScale.y, 3);
        // The deck of a new save. Hand(id) finds each of these cards by its ID, in the order of
        // the places.
        Assert.Equal(new[] { 0, 1, 3, 10 }, GameInfo.cardsSelectedIDs);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(GameManager.Instanse.cardPlaces[i].position, Play.Hand(GameInfo.cardsSelectedIDs[i]).transform.position);
        }
    }

    [Fact]
    public void DraggingAHandCardOntoThePlayersZonePlaysIt()
    {
        Play.Fresh();
        Play.Battle();

        // Pixel (90, 60) is world ((90 − 270) / 96, (60 − 480) / 96) = (-1.875, -4.375), the first
        // hand card. While it is held, the player's zone shows at alpha 0.3 in green and the bot's
        // zone is tinted red.
        Play.Run("down 90 60");
        Assert.Equal(0.3f, Play.Get<SpriteRenderer>("PlayerZoneL").color.a);
        Assert.Equal(1, Play.Get<SpriteRenderer>("PlayerZoneL").color.g);
        Assert.Equal(1, Play.Get<SpriteRenderer>("BotZoneR").color.r);

        // The release at (150, 300) maps to (-1.25, -1.875), which is exactly where the knight
        // lands, under the board. The highlight then clears and the card is back in its place at
        // once.
        Play.Run("up 150 300");
        Monster knight = Assert.Single(Play.Monsters(Owner.player));
        Assert.Equal("Knight", knight.name);
        Assert.Equal(new Vector3(-1.25f, -1.875f, 0), knight.transform.position);
        Assert.Equal(GameManager.Instanse.board.transform, knight.transform.parent);
        Assert.Equal(0, Play.Get<SpriteRenderer>("PlayerZoneL").color.a);
        Assert.Equal(GameManager.Instanse.cardPlaces[0].position, Play.Hand(0).transform.position);

        // On cooldown the card cannot be picked; its overlay empties over the cooldown.
        GameObject overlay = Play.Hand(0).GetComponent<Card>().cooldownSprite;
        // After one second, the second drag, to (1.25, -1.875), comes during the cooldown and adds
        // nothing. A fill of 0.72 to 0.75 fits a cooldown of about four seconds (1 − 1/4 = 0.75).
        // The checks at 3.8 s (overlay still up) and at 4.0 s (second knight) bracket that time.
        Play.Run("wait 1", "down 90 60", "up 390 300");
        Assert.Single(Play.Monsters(Owner.player));
        Assert.InRange(overlay.GetComponent<UnityEngine.UI.Image>().fillAmount, 0.72f, 0.75f);
        Play.Run("wait 2.8");
        Assert.True(overlay.activeSelf);
        Play.Run("wait 0.2", "down 90 60", "up 390 300");
        Assert.Equal(2, Play.Monsters(Owner.player).Length);

        // Dropped on the bot's zone, the card goes back to its place.
        Play.Run("down 210 60", "up 390 660");
        // The press at (210, 60) is world (-0.625, -4.375), the second hand card. The release at
        // (390, 660) is (1.25, 1.875), on the bot's side, so no monster is added and the card
        // waits where it was let go.
        Assert.Equal(2, Play.Monsters(Owner.player).Length);
        Assert.Equal(new Vector3(1.25f, 1.875f, 0), Play.Hand(1).transform.position);
        // Within 0.6 s the card has slid back to its place.
        Play.Run("wait 0.6");
        Assert.Equal(GameManager.Instanse.cardPlaces[1].position, Play.Hand(1).transform.position);
    }

    [Fact]
    public void AMonsterCrossesTheBridgeTakesTheZoneAndFightsATowerUntilItDies()
    {
        Play.Fresh();
        Play.Battle();
        // Summons card 0, the knight, on the spot where the drag test drops it, below the left
        // bridge.
        Monster knight = Play.Summon(0, Owner.player, -1.25f, -1.875f);
        Tower tower = Play.Get<Tower>("BotTowerL");

        float nearestToBridge = 9;
        bool barShown = false;
        // Runs at most 1500 frames and stops early once the knight has been destroyed.
        for (int frame = 0; frame < 1500 && knight != null; frame++)
        {
            Engine.Step();
            // The step that destroys the knight also ends the tracking, so a dead knight's
            // position never counts toward the nearest approach.
            if (knight == null) break;
            nearestToBridge = System.Math.Min(nearestToBridge, Distance(knight, GameManager.Instanse.leftBridge.position));
            // The bar counts as shown if its fill image was fully opaque in any frame.
            barShown |= knight.hpSlider.FillImage.color.a == 1;
        }

        Assert.True(knight == null);
        // Starting at x = -1.25, the knight passed within 0.05 of the left bridge.
        Assert.InRange(nearestToBridge, 0, 0.05f);
        // Only the zone the knight reached changes hands; BotZoneR stays with the bot.
        Assert.Equal(Owner.player, Play.Get<AreaAvailability>("BotZoneL").owner);
        Assert.Equal(Owner.bot, Play.Get<AreaAvailability>("BotZoneR").owner);
        Assert.True(barShown);
        // At least one hit landed, and only whole hits of 30 each. For example, 440 is two hits,
        // while 455 would fail the modulo check.
        Assert.InRange(tower.currentHP, 0, 470);
        Assert.Equal(0, (500 - tower.currentHP) % 30);
    }

    [Fact]
    public void MonstersHeadForTheNearerBridgeAndDragonsFlyStraight()
    {
        Play.Fresh();
        Play.Battle();
        // The knight at x = 0.5 is 0.75 from the right bridge at x = 1.25 and 1.75 from the left
        // one. The bot's orc at x = -0.5 is its mirror image and goes left.
        Monster knight = Play.Summon(0, Owner.player, 0.5f, -1.875f);
        Monster orc = Play.Summon(5, Owner.bot, -0.5f, 1.875f);
        // The dragon starts at x = -1.25, yet it heads for (0, 3.5) and not for the left bridge.
        Monster dragon = Play.Summon(3, Owner.player, -1.25f, -1.875f);
        // A single step is enough to set every velocity checked below.
        Engine.Step();

        Heading(knight, new Vector3(1.25f, 0, 0));
        Heading(orc, new Vector3(-1.25f, 0, 0));
        Heading(dragon, new Vector3(0, 3.5f, 0));
        Assert.Equal(Monster.Action.move, knight.action);
        Assert.Equal("Knight moving", knight.GetComponent<SpriteRenderer>().sprite.name);

        // Both die at exactly zero HP.
        knight.TakeDamage(knight.currentHP);
        dragon.TakeDamage(dragon.currentHP);
        Engine.Step();
        // Both are gone after the next step, so damage equal to the current HP is enough to kill.
        Assert.True(knight == null);
        Assert.True(dragon == null);
    }

    [Fact]
    public void AnAmazonShootsItsTargetDeadAndDropsIt()
    {
        Play.Fresh();
        Play.Battle();
        Monster amazon = Play.Summon(1, Owner.player, 0, -1);
        Monster skeleton = Play.Summon(8, Owner.bot, 0, 1);
        GameObject target = skeleton.gameObject;

        // After 0.1 s the amazon, 2 units below the skeleton, has already fired an arrow that
        // carries 20 damage.
        Play.Run("wait 0.1");
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        Assert.Equal(target, arrow.target);
        Assert.Equal(20, arrow.damage);
        Assert.Equal(Monster.Action.attack, amazon.action);

        // The skeleton is read through its saved GameObject below, because the component itself
        // now compares equal to null.
        Play.Run("wait 5");
        Assert.True(skeleton == null);
        Assert.True(amazon.localTarget == null);
        // The dead skeleton is left in none of GameManager's target lists.
        Assert.DoesNotContain(GameManager.potentialTargetTrackers, list => list.Contains(target));
        // The skeleton fought back before it died, so the amazon is below 150 HP.
        Assert.True(amazon.currentHP < 150);

        amazon.TakeDamage(amazon.currentHP);
        Engine.Step();
        Assert.True(amazon == null);
    }

    [Fact]
    public void CannonsTurnToAndShootEnemyMonstersInRange()
    {
        Play.Fresh();
        Play.Battle();
        // The goblin at (0, -1.2) is 1.25 right of and 1.3 above the left tower's cannon, which
        // puts the cannon at (-1.25, -2.5).
        Monster goblin = Play.Summon(4, Owner.bot, 0, -1.2f);
        Engine.Step();
        // The list a cannon fills after retargeting is still the one GameManager holds.
        Cannon cannon = Play.Find("PlayerTowerL").transform.GetChild(1).GetComponent<Cannon>();
        // Compared by reference: the cannon's own list must be one of the lists GameManager
        // tracks.
        Assert.Contains(GameManager.potentialTargetTrackers, list => list == cannon.potentialTargets);

        // Player cannons do not turn the extra half circle: offset (1.25, 1.3) gives -43.9 degrees.
        Assert.Equal(-43.9f, cannon.transform.eulerAngles.z, 1);
        // The cannon fired at once, and its bullet is aimed at the goblin's object.
        Assert.Equal(goblin.gameObject, Object.FindObjectOfType<Bullet>().target);
        Play.Run("wait 0.4");
        // From 90 HP with bullets of 20, the goblin can only be at 70, 50, 30 or 10 after 0.4 s.
        Assert.Equal(0, (90 - goblin.currentHP) % 20);
        Assert.True(goblin.currentHP < 90);
        Play.Run("wait 3");
        Assert.True(goblin == null);
    }
}

public class SpellAndBotTests
{
    /// <summary>
    /// Plays a hand card for the player straight through IPlayable.Summon, with no drag and no zone
    /// check. The cooldown check on card 13 shows the card still goes on cooldown.
    /// </summary>
    static void Cast(int id, float x, float y)
    {
        Play.Hand(id).GetComponent<IPlayable>().Summon(Owner.player, new Vector3(x, y, 0));
    }

    [Fact]
    public void EachSpellDoesWhatItsDescriptionSaysAtItsLevel()
    {
        // Lightning, owned from the start, reaches level 3; the other spells level 2.
        Play.Fresh("key U", "key U", "key U");
        Play.Battle();
        Monster knight = Play.Summon(0, Owner.player, -1.25f, -1.875f);
        Monster orc = Play.Summon(5, Owner.bot, 1.25f, 1.875f);
        Engine.Step();
        Tower playerTower = Play.Get<Tower>("PlayerTowerL");
        Tower botTower = Play.Get<Tower>("BotTowerR");

        Cast(13, 0, -2);
        Cast(14, 0, -2);
        Cast(15, 0, -2);
        Cast(16, 0, -2);
        // Between them, the four casts scale the player's stats by 1.5 × 1.2 and the bot's by 0.7
        // / 1.2. The knight's damage goes from 39 to 70.2 and the orc's from 42 to 24.5. Movespeed
        // 0.6 becomes 1.08 for the knight and 0.35 for the orc.
        Assert.Equal(39 * 1.5f * 1.2f, knight.damage, 3);
        Assert.Equal(42 * 0.7f / 1.2f, orc.damage, 3);
        Assert.Equal(0.6f * 1.5f * 1.2f, knight.movespeed, 3);
        Assert.Equal(0.6f * 0.7f / 1.2f, orc.movespeed, 3);
        Assert.True(Play.Hand(13).GetComponent<Card>().cooldownSprite.activeSelf);

        // Card 12 takes 36 from monsters on both sides alike: the knight goes from 390 to 354, the
        // orc from 300 to 264.
        Cast(12, 0, -2);
        Assert.Equal(390 - 3 * 12, knight.currentHP, 3);
        Assert.Equal(300 - 3 * 12, orc.currentHP, 3);
        // Lightning dropped on the orc takes 78 more, leaving it at 186. The bot's tower loses 39,
        // half of that.
        Cast(10, 1.25f, 1.875f);
        Assert.Equal(300 - 36 - 78, orc.currentHP, 3);
        Assert.Equal(500 - 39, botTower.currentHP, 3);

        // Cards 17 and 18 together scale the player's towers by 1.2 × 1.2 = 1.44. HP and its cap
        // go from 500 to 720 and cannon damage from 20 to 28.8, while the bot's cannon stays at
        // 20.
        Cast(17, 0, -2);
        Cast(18, 0, -2);
        Assert.Equal(500 * 1.44f, playerTower.currentHP, 2);
        Assert.Equal(500 * 1.44f, playerTower.hpSlider.maxHP, 2);
        Assert.Equal(20 * 1.44f, playerTower.transform.GetChild(1).GetComponent<Cannon>().damage, 3);
        Assert.Equal(20, botTower.transform.GetChild(1).GetComponent<Cannon>().damage);

        // Earthshake hits every tower three times and shakes the board back into place.
        Cast(11, 0, -2);
        // After the quake, 720 − 72 = 648 is left for the player's tower and 461 − 72 = 389 for
        // the bot's.
        Play.Run("wait 1.5");
        Assert.Equal(500 * 1.44f - 3 * 24, playerTower.currentHP, 2);
        Assert.Equal(500 - 39 - 3 * 24, botTower.currentHP, 2);
        Assert.Equal(Vector3.zero, GameManager.Instanse.board.transform.position);

        Cast(19, 0, -2);
        Assert.True(GameManager.Instanse.fog);
        Assert.Equal(Owner.player, GameManager.Instanse.fogOwner);
        // The fog is still up 5.9 s after the cast and gone by 6.1 s.
        Play.Run("wait 5.9");
        Assert.True(GameManager.Instanse.fog);
        Play.Run("wait 0.2");
        Assert.False(GameManager.Instanse.fog);
    }

    [Fact]
    public void LightningStrikesOnlyTheRepeatEnemiesNearestTheDrop()
    {
        Play.Fresh();
        Play.Battle();
        Monster friend = Play.Summon(0, Owner.player, -1.25f, -2);
        Monster[] goblins =
        {
            Play.Summon(4, Owner.bot, -1.25f, -0.875f), Play.Summon(4, Owner.bot, -1.25f, -0.375f),
            Play.Summon(4, Owner.bot, 0.75f, -1.875f), Play.Summon(4, Owner.bot, 1.75f, -1.875f),
        };
        Engine.Step();

        Cast(10, -1.25f, -1.875f);
        // The goblins are 1.0, 1.5, 2.0 and 3.0 from the drop. The three nearest go from 90 to 30
        // HP and the farthest is untouched. The friendly knight, only 0.125 away, and the bot's
        // tower take nothing.
        Assert.Equal(new[] { 30f, 30f, 30f, 90f }, goblins.Select(goblin => goblin.currentHP));
        Assert.Equal(300, friend.currentHP);
        Assert.Equal(500, Play.Get<Tower>("BotTowerL").currentHP);
    }

    [Fact]
    public void FogRisesOverTheOtherSidesZonesAndClearsAfterItsDuration()
    {
        Play.Fresh();
        Play.Battle();
        AreaAvailability botZone = Play.Get<AreaAvailability>("BotZoneL");
        AreaAvailability playerZone = Play.Get<AreaAvailability>("PlayerZoneR");

        Cast(19, 0, -2);
        Engine.Step();
        // After one step the bot's zones begin to fog, while the player's own side stays clear.
        Assert.Equal(Stage.appearing, botZone.fogStage);
        Assert.Equal(Stage.none, playerZone.fogStage);
        Play.Run("wait 0.5");
        // Half a second in, the fog's alpha is about half.
        Assert.InRange(botZone.fogSprite.color.a, 0.4f, 0.6f);
        Play.Run("wait 0.6");
        // At 1.1 s the fog is complete, and the player's zones are still at alpha 0.
        Assert.Equal(Stage.yes, botZone.fogStage);
        Assert.Equal(1, botZone.fogSprite.color.a);
        Assert.Equal(0, playerZone.fogSprite.color.a);

        // At level -1 the fog lasts 4.5 seconds, then fades for one.
        Play.Run("wait 3.5");
        // This is 4.6 s after the cast, just past 4.5, so the fog is fading. The next check, at
        // 5.7 s, falls after the fade that ends at 5.5.
        Assert.Equal(Stage.disappearing, botZone.fogStage);
        Play.Run("wait 1.1");
        Assert.Equal(Stage.none, botZone.fogStage);
        Assert.Equal(0, botZone.fogSprite.color.a);
    }

    [Fact]
    public void TheBotSummonsAtItsSpawnPointsAndCastsSpells()
    {
        Play.Fresh();
        Play.Battle(true);
        var spawns = new[] { new Vector3(-1.25f, 2, 0), new Vector3(1.25f, 2, 0) };
        var seen = new System.Collections.Generic.HashSet<Monster>();
        string sounds = "";
        // Runs up to 6000 frames of 0.02 s, which is 120 s of play. The loop ends early once a bot
        // monster has been seen and a spell sound has been printed.
        for (int frame = 0; frame < 6000 && (seen.Count == 0 || !Regex.IsMatch(sounds, "sound: (lightning|earthshake|epidemy|power|movespeed|fog)")); frame++)
        {
            foreach (Monster monster in Play.Monsters(Owner.bot))
            {
                // Each bot monster is checked only on the first frame it is seen, before it has
                // moved. It must be standing on one of the two spawns then.
                if (seen.Add(monster)) Assert.Contains(monster.transform.position, spawns);
            }
            sounds += Play.Output("wait 0.02");
        }
        Assert.NotEmpty(seen);
        Assert.Matches("sound: (lightning|earthshake|epidemy|power|movespeed|fog)", sounds);
    }

    [Fact]
    public void TheBotGainsAnActionSlotForEveryTwoWinsInARow()
    {
        // With its spells swapped for monsters, each slot summons one monster on the first frame.
        foreach ((int streak, int slots) in new[] { (0, 1), (3, 2), (4, 3) })
        {
            Play.Fresh();
            // The slot counts fit streak / 2 + 1: a streak of 0 gives 1, 3 gives 2, 4 gives 3.
            GameInfo.winStreak = streak;
            Engine.LoadScene(Battle.Build);
            // The swap comes after the scene loads and before the first step, so the bot's first
            // choices already draw from the monster list.
            GameManager.Instanse.spellCards = GameManager.Instanse.monsters;
            Engine.Step();
            Assert.Equal(slots, Play.Monsters(Owner.bot).Length);
        }
    }

    [Fact]
    public void TheBotCastleFallingWinsAndTheNextMenuHandsOutTheChest()
    {
        Play.Fresh();
        GameInfo.winStreak = 4;
        Play.Battle();
        // This is more than the castle's HP; the loss test below shows a castle has 1000.
        GameManager.Instanse.botCaslte.GetComponent<Tower>().TakeDamage(1001);
        string output = Play.Output("wait 0.02");

        Assert.True(GameManager.Instanse.botCaslte == null);
        Assert.True(GameInfo.win);
        // The streak of 4 becomes 5 and is saved together with the win flag.
        Assert.Equal(5, Play.Pref("winStreak"));
        Assert.Equal(1, Play.Pref("win"));
        Assert.Contains("sound: tower destruction", output);
        Assert.Contains("sound: win", output);
        Assert.Contains("Achievement 5 progress: 1", output);

        Play.Run("scene menu");
        // Opening the menu turns the stored win into a chest in the first slot.
        Assert.Equal(ChestManager.ChestStage.chestPlaced, ChestManager.Instance.chestStages[0]);
        Assert.True(Play.Find("LevelsPanel").activeSelf);
    }

    [Fact]
    public void OnlyACastleAtZeroHPDecidesTheBattleAndALossEndsTheStreak()
    {
        Play.Fresh();
        GameInfo.winStreak = 3;
        Play.Battle();
        Tower tower = Play.Get<Tower>("PlayerTowerL");
        Tower castle = GameManager.Instanse.playerCastle.GetComponent<Tower>();
        tower.TakeDamage(500);
        // 999 of the castle's 1000 HP, after the tower has already fallen.
        castle.TakeDamage(999);
        string output = Play.Output("wait 0.1");
        Assert.True(tower == null);
        Assert.True(castle != null);
        // Neither a fallen tower nor a castle at 1 HP ends the battle, so the streak is unchanged.
        Assert.DoesNotContain("lose", output);
        Assert.Equal(3, GameInfo.winStreak);

        // The last point of HP. It ends the battle as a loss, and the streak is saved as 0.
        castle.TakeDamage(1);
        output = Play.Output("wait 0.02");
        Assert.Contains("sound: lose", output);
        Assert.True(castle == null);
        Assert.False(GameInfo.win);
        Assert.Equal(0, Play.Pref("winStreak"));
        Assert.Equal(0, Play.Pref("win"));
    }
}
