/*
 * Builds the battle scene in one pass: the camera, the scene-wide managers and the land, then a
 * GameManager that receives its sounds, the board's bridges and castles, the placement zones, the
 * monster templates and the hand's card places. Templates for bullets, arrows, monsters and the
 * epidemy animation go under one inactive Prefabs root and are handed to the towers, Amazons and
 * the Epidemy card that use them. Every position is a world coordinate, so children are given
 * their parent's x and y again. The bullet is made before the towers, and the arrow and sickness
 * before the monsters and cards that take them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle scene, in world units: the camera shows x -2.8 to 2.8 and y -5 to 5, 96 screen
/// pixels a unit. The player holds the lower half, the bot the upper; the river runs along y 0.
/// </summary>
public static class Battle
{
    public static void Build()
    {
        // The camera sits at z -10, in front of everything else, which Make places at z 0.
        Program.Make("Main Camera", null, 0, 0).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // GameInfo is kept from the menu; this one stands in when the battle is the first scene.
        Program.Make("GameInfo", null, 0, 0).AddComponent<GameInfo>().bannerHeight = Menu.bannerHeight;
        // Both GameInfo and UIManager take the menu's banner height, so the two scenes share one
        // value.
        Program.Make("UIManager", null, 0, 0).AddComponent<UIManager>().bannerHeight = Menu.bannerHeight;
        GameObject land = Program.Make("Land", null, 0, 0);
        land.AddComponent<SpriteRenderer>().sprite = new Sprite("land");
        land.AddComponent<LandScaler>();

        GameObject prefabs = Program.Make("Prefabs", null, 0, 0);
        // Deactivated before anything is put under it, so every template built below stays
        // inactive and Show prints none of them; in Unity, scripts on inactive objects don't get
        // Start or Update.
        prefabs.SetActive(false);
        GameObject bullet = Shot<Bullet>("Bullet", prefabs.transform);

        GameManager manager = Program.Make("GameManager", null, 0, 0).AddComponent<GameManager>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.lightning = new AudioClip("lightning");
        manager.earthshake = new AudioClip("earthshake");
        manager.powerUp = new AudioClip("power up");
        manager.powerDown = new AudioClip("power down");
        manager.movespeedUp = new AudioClip("movespeed up");
        manager.movespeedDown = new AudioClip("movespeed down");
        manager.epidemy = new AudioClip("epidemy");
        manager.fogSound = new AudioClip("fog");
        manager.cannonFire = new AudioClip("cannon fire");
        manager.towerDestruction = new AudioClip("tower destruction");
        manager.win = new AudioClip("win");
        manager.lose = new AudioClip("lose");

        // The bridges sit on the river (y 0) at the side towers' x of ±1.25; Monster.Move heads
        // for the nearer one while the river lies between a monster and its castle target.
        manager.board = Program.Make("Board", null, 0, 0);
        manager.leftBridge = Program.Make("LeftBridge", manager.board.transform, -1.25f, 0).transform;
        manager.rightBridge = Program.Make("RightBridge", manager.board.transform, 1.25f, 0).transform;
        // Castles stand at y ±3.5 with 1000 HP, side towers at y ±2.5 with 500, and owner sets
        // which side treats them as enemies. Only the castles are kept on the manager, because
        // Monster.Start takes them as walking targets.
        manager.playerCastle = BuildTower("PlayerCastle", manager.board.transform, 0, -3.5f, Card.Owner.player, 1000, bullet);
        BuildTower("PlayerTowerL", manager.board.transform, -1.25f, -2.5f, Card.Owner.player, 500, bullet);
        BuildTower("PlayerTowerR", manager.board.transform, 1.25f, -2.5f, Card.Owner.player, 500, bullet);
        manager.botCaslte = BuildTower("BotCastle", manager.board.transform, 0, 3.5f, Card.Owner.bot, 1000, bullet);
        BuildTower("BotTowerL", manager.board.transform, -1.25f, 2.5f, Card.Owner.bot, 500, bullet);
        BuildTower("BotTowerR", manager.board.transform, 1.25f, 2.5f, Card.Owner.bot, 500, bullet);

        manager.awailabilityImages = Program.Make("AvailabilityImages", null, 0, 0);
        // Two zones per side at x ±1.25, y ±1.875; each has a 1.5 trigger, so a player zone covers
        // y -3.375 to -0.375.
        BuildZone("PlayerZoneL", manager.awailabilityImages.transform, -1.25f, -1.875f, Card.Owner.player);
        BuildZone("PlayerZoneR", manager.awailabilityImages.transform, 1.25f, -1.875f, Card.Owner.player);
        BuildZone("BotZoneL", manager.awailabilityImages.transform, -1.25f, 1.875f, Card.Owner.bot);
        BuildZone("BotZoneR", manager.awailabilityImages.transform, 1.25f, 1.875f, Card.Owner.bot);

        GameObject arrow = Shot<Arrow>("Arrow", prefabs.transform);
        GameObject sickness = Program.Make("EpidemyAnimation", prefabs.transform, 0, 0);
        sickness.AddComponent<SpriteRenderer>().sprite = new Sprite("epidemy");
        // Indexed by card ID 0-9 in the order of Cards.names, so monsters[id] is the template for
        // Cards.names[id].
        manager.monsters = new GameObject[10];
        for (int i = 0; i < 10; i++) manager.monsters[i] = BuildMonster(i, prefabs.transform, arrow);

        // The hand: the deck's four cards go to the card places, the rest wait off the screen.
        manager.cardPlaces = new Transform[4];
        // x = -1.875 + 1.25·i gives -1.875, -0.625, 0.625 and 1.875. That is four slots 1.25 apart
        // across the 5.6-unit-wide view, at y -4.375 near its bottom edge.
        for (int i = 0; i < 4; i++) manager.cardPlaces[i] = Program.Make("CardPlace" + i, null, -1.875f + 1.25f * i, -4.375f).transform;
        CardInitiallizer hand = Program.Make("Hand", null, 0, 0).AddComponent<CardInitiallizer>();
        hand.cards = new GameObject[20];
        manager.spellCards = new GameObject[10];
        for (int i = 0; i < 20; i++)
        {
            // Card i is built at (10 + i, -10), outside the view (x ±2.8, y ±5), so no card shows
            // where it is made.
            GameObject card = Program.Make(Cards.names[i], hand.transform, 10 + i, -10, "Card");
            card.AddComponent<SpriteRenderer>().sprite = new Sprite(Cards.names[i]);
            Program.AddCollider(card, 0.45f, true);
            card.AddComponent<CardPlace>().cardID = i;
            // With onBoard false, IDs 0-9 get a MonsterCard holding the monster's stats and 10-19
            // get their spell script.
            Card script = Cards.Add(card, i, false);
            // The cooldown cover is built at the card's own position and starts inactive; its
            // trigger has the card's radius of 0.45.
            script.cooldownSprite = Program.Make("Cooldown", card.transform, 10 + i, -10, "CardCooldown");
            Program.AddImage(script.cooldownSprite, "cooldown");
            Program.AddCollider(script.cooldownSprite, 0.45f, true);
            script.cooldownSprite.AddComponent<CooldownSprite>();
            script.cooldownSprite.SetActive(false);
            // Only the Epidemy card takes the shared inactive sickness template.
            if (script is Epidemy epidemy) epidemy.epidemyAnimation = sickness;
            hand.cards[i] = card;
            // spellCards[k] is card 10 + k, e.g. spellCards[0] is Lightning.
            if (i >= 10) manager.spellCards[i - 10] = card;
        }

        AIBot bot = Program.Make("AIBot", null, 0, 0).AddComponent<AIBot>();
        bot.summonTimeBaseCapasity = 1;
        bot.summonTimeSkaler = 0.5f;
        // The bot's two spawn points lie on its side of the river at y 2, in line with the
        // bridges.
        bot.spawnPositions = new[] { Program.Make("SpawnL", bot.transform, -1.25f, 2).transform, Program.Make("SpawnR", bot.transform, 1.25f, 2).transform };
        Program.Make("Drag1", null, 0, 0).AddComponent<Drag1>();
    }

    /// <summary>
    /// The tower's 0.4 collider is solid, so Lightning and the monsters' sight count it as a
    /// target. The cannon child is tagged Cannon and its collider is a trigger, so neither check
    /// takes it for a tower.
    /// </summary>
    static GameObject BuildTower(string name, Transform board, float x, float y, Card.Owner owner, float hp, GameObject bullet)
    {
        GameObject tower = Program.Make(name, board, x, y, "Tower");
        // Names containing Castle (PlayerCastle, BotCastle) get the castle sprite, and the side
        // towers get the tower sprite.
        tower.AddComponent<SpriteRenderer>().sprite = new Sprite(name.Contains("Castle") ? "castle" : "tower");
        Program.AddCollider(tower, 0.4f, false);
        Tower script = tower.AddComponent<Tower>();
        script.owner = owner;
        script.maxHP = hp;
        script.hpSlider = AddHPslider(tower.transform);

        // Given the tower's x and y again because Make sets world positions, so the cannon sits on
        // its tower.
        GameObject cannon = Program.Make("Cannon", tower.transform, x, y, "Cannon");
        cannon.AddComponent<SpriteRenderer>().sprite = new Sprite("cannon");
        Cannon gun = cannon.AddComponent<Cannon>();
        gun.range = 2.5f;
        // The trigger radius is read from gun.range after it is set, so the detection circle
        // equals the 2.5-unit firing range.
        Program.AddCollider(cannon, gun.range, true);
        gun.owner = owner;
        gun.bulletPrefab = bullet;
        gun.bulletSpeed = 6;
        gun.damage = 20;
        gun.attackspeed = 1;
        gun.firePlace = cannon.transform;
        return tower;
    }

    /// <summary>
    /// The bar and its background and fill images all sit 0.5 above the parent's world position;
    /// for a prefab monster at the origin that is (0, 0.5).
    /// </summary>
    static HPslider AddHPslider(Transform parent)
    {
        Vector3 at = parent.position;
        GameObject bar = Program.Make("HP", parent, at.x, at.y + 0.5f);
        bar.AddComponent<Slider>();
        HPslider slider = bar.AddComponent<HPslider>();
        slider.BackgroundImage = Program.AddImage(Program.Make("Background", bar.transform, at.x, at.y + 0.5f), "hp background");
        slider.FillImage = Program.AddImage(Program.Make("Fill", bar.transform, at.x, at.y + 0.5f), "hp fill");
        slider.startDisappearTime = 1;
        slider.disappearTime = 1;
        return slider;
    }

    static void BuildZone(string name, Transform parent, float x, float y, Card.Owner owner)
    {
        GameObject zone = Program.Make(name, parent, x, y, "AreaAvailability");
        SpriteRenderer tint = zone.AddComponent<SpriteRenderer>();
        tint.sprite = new Sprite("zone");
        // The tint starts fully transparent, the same color as clearColor, so the zone is
        // invisible when built.
        tint.color = new Color(1, 1, 1, 0);
        Program.AddCollider(zone, 1.5f, true);
        AreaAvailability area = zone.AddComponent<AreaAvailability>();
        area.owner = owner;
        // True only for the two player zones.
        area.alwaysPlayers = owner == Card.Owner.player;
        area.availableColor = new Color(0, 1, 0, 0.3f);
        area.unavailableColor = new Color(1, 0, 0, 0.3f);
        area.fullColor = new Color(1, 1, 1, 1);
        area.clearColor = new Color(1, 1, 1, 0);
        area.fogAppearingTime = 1;
        area.fogDisappearingTime = 1;
        area.fogSprite = Program.Make("Fog", zone.transform, x, y).AddComponent<SpriteRenderer>();
        area.fogSprite.sprite = new Sprite("fog");
        // The fog also starts at clearColor, with alpha 0.
        area.fogSprite.color = area.clearColor;
    }

    /// <summary>
    /// A monster's prefab: the bot's until a card summons it for the player. Its seeing trigger
    /// sits on an untagged child, so spells that hit each Monster collider hit it once.
    /// </summary>
    static GameObject BuildMonster(int id, Transform prefabs, GameObject arrow)
    {
        // The Monster tag plus a solid 0.3 collider and a Rigidbody2D make this root the object
        // that Lightning and other monsters' sight pick out.
        GameObject monster = Program.Make(Cards.names[id], prefabs, 0, 0, "Monster");
        monster.AddComponent<SpriteRenderer>();
        Program.AddCollider(monster, 0.3f, false);
        monster.AddComponent<Rigidbody2D>();
        // With onBoard true, ID 1 gets Amazon, ID 3 Dragon and any other 0-9 Monster; the cast
        // needs the returned script to be a Monster.
        var script = (Monster)Cards.Add(monster, id, true);
        // Ordered like Monster.Action (move, stop, attack) because UpdateActionImage indexes this
        // array by that enum: moving, standing, attacking.
        script.actionSprites = new[] { new Sprite(Cards.names[id] + " moving"), new Sprite(Cards.names[id] + " standing"), new Sprite(Cards.names[id] + " attacking") };
        script.hpSlider = AddHPslider(monster.transform);
        // The sight radius of 2.5 is the same as a cannon's range.
        Program.AddCollider(Program.Make("Sight", monster.transform, 0, 0), 2.5f, true);
        if (script is Amazon amazon)
        {
            // Only Amazons get the arrow template, fired at speed 6 like the cannons' bullets.
            amazon.arrowPrefab = arrow;
            amazon.arrowSpeed = 6;
        }
        return monster;
    }

    /// <summary>
    /// Shared builder for the bullet and arrow templates. The sprite name is the lower-cased name
    /// (Bullet gives bullet), the 0.1 collider is a trigger so it raises trigger events rather than
    /// collisions, and T is the script that drives the shot.
    /// </summary>
    static GameObject Shot<T>(string name, Transform prefabs) where T : MonoBehaviour
    {
        GameObject shot = Program.Make(name, prefabs, 0, 0);
        shot.AddComponent<SpriteRenderer>().sprite = new Sprite(name.ToLower());
        Program.AddCollider(shot, 0.1f, true);
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<T>();
        return shot;
    }
}
