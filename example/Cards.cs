/*
 * Holds the card table by ID 0-19 and turns an ID into a configured script. names and descriptions
 * are indexed by that ID; stats covers only 0-9, while cooldowns covers all twenty. Add picks the
 * script type from the ID and onBoard, then fills in cardID, the cooldown and, for monster
 * scripts, the six stats. Spells get their own numbers in AddSpell.
 */
using UnityEngine;

/// <summary>
/// The twenty cards with placeholder names and numbers: monsters 0-9, then the ten spells in the
/// description panel's order.
/// </summary>
public static class Cards
{
    /// <summary>
    /// Both scenes name card objects and sprites from these entries, so an entry's index is its
    /// card ID.
    /// </summary>
    public static readonly string[] names =
    {
        "Knight", "Amazon", "Giant", "Dragon", "Goblin", "Orc", "Troll", "Golem", "Skeleton", "Minotaur",
        "Lightning", "Earthshake", "Epidemy", "Power up", "Power down", "Speed up", "Speed down", "Fort up", "Innovations", "Fog",
    };

    /// <summary>
    /// Same order as names; DescriptionPanel receives this array whole.
    /// </summary>
    public static readonly string[] descriptions =
    {
        "A sturdy melee fighter.", "Shoots arrows from afar.", "Slow and very strong.", "Flies straight to the castle.",
        "Fast and weak.", "A solid melee fighter.", "Hits hard.", "Hard to break.", "Cheap and quick.", "A fierce melee fighter.",
        "Strikes the enemies nearest the drop.", "Shakes every tower.", "Sickens every minion.", "Friendly minions hit harder.",
        "Enemy minions hit softer.", "Friendly minions walk faster.", "Enemy minions walk slower.", "Friendly towers grow stronger.",
        "Friendly cannons hit harder.", "Hides the enemy's side.",
    };

    /// <summary>
    /// Per monster: maxHP, movespeed, damage, attackspeed, range, monstertype (0 melee).
    /// </summary>
    static readonly float[][] stats =
    {
        new float[] { 300, 0.6f, 30, 1, 0.8f, 0 }, new float[] { 150, 0.6f, 20, 1.2f, 2.2f, 1 },
        new float[] { 600, 0.4f, 50, 1.5f, 0.8f, 0 }, new float[] { 250, 0.8f, 30, 1, 1.2f, 2 },
        new float[] { 100, 1, 15, 0.6f, 0.8f, 0 }, new float[] { 250, 0.6f, 35, 1, 0.8f, 0 },
        new float[] { 400, 0.5f, 40, 1.4f, 0.8f, 0 }, new float[] { 700, 0.3f, 40, 2, 0.8f, 0 },
        new float[] { 80, 0.9f, 12, 0.5f, 0.8f, 0 }, new float[] { 450, 0.7f, 45, 1.2f, 0.8f, 0 },
    };

    /// <summary>
    /// One entry per ID, e.g. Knight (0) has 4 and Fog (19) has 10. Add reads cooldowns[id], so an
    /// id must be 0-19.
    /// </summary>
    static readonly int[] cooldowns = { 4, 4, 6, 6, 2, 4, 5, 7, 2, 6, 6, 8, 6, 8, 8, 8, 8, 10, 10, 10 };

    /// <summary>
    /// Gives the object the card's script: a MonsterCard for a monster's card, or with onBoard the
    /// monster's own script (Amazon, Dragon, else Monster); the spell's script for a spell.
    /// </summary>
    public static Card Add(GameObject gameObject, int id, bool onBoard)
    {
        // The onBoard test comes first, so a monster's hand card gets MonsterCard even for Amazon
        // (1) and Dragon (3). IDs 10-19 skip the monster branches whatever onBoard is and reach
        // AddSpell.
        Card card;
        if (id < 10 && !onBoard) card = gameObject.AddComponent<MonsterCard>();
        else if (id == 1) card = gameObject.AddComponent<Amazon>();
        else if (id == 3) card = gameObject.AddComponent<Dragon>();
        else if (id < 10) card = gameObject.AddComponent<Monster>();
        else card = AddSpell(gameObject, id);

        card.cardID = id;
        card.cooldown = cooldowns[id];
        // Monster derives from MonsterCard, so board monsters get the stats as well as hand cards.
        // For example, Giant (2) gets maxHP 600, movespeed 0.4, damage 50, attackspeed 1.5, range
        // 0.8 and monstertype 0.
        if (card is MonsterCard monster)
        {
            monster.maxHP = stats[id][0];
            monster.movespeed = stats[id][1];
            monster.damage = stats[id][2];
            monster.attackspeed = stats[id][3];
            monster.range = stats[id][4];
            monster.monstertype = (int)stats[id][5];
        }
        return card;
    }

    /// <summary>
    /// IDs 10-18 each have a case; any other ID reaches default and becomes Fog, which is how 19 is
    /// built.
    /// </summary>
    static Card AddSpell(GameObject gameObject, int id)
    {
        switch (id)
        {
            case 10:
                Lightning lightning = gameObject.AddComponent<Lightning>();
                lightning.minionDamage = 60;
                lightning.castleDamage = 30;
                lightning.repeat = 3;
                return lightning;
            case 11:
                Earthshake earthshake = gameObject.AddComponent<Earthshake>();
                earthshake.castleDamage = 20;
                earthshake.repeat = 3;
                earthshake.epsilon = 0.1f;
                earthshake.earthshakeFrequency = 0.3f;
                return earthshake;
            case 12:
                Epidemy epidemy = gameObject.AddComponent<Epidemy>();
                epidemy.minionDamage = 10;
                epidemy.repeat = 3;
                return epidemy;
            case 13:
                PowerUpElixir powerUp = gameObject.AddComponent<PowerUpElixir>();
                // The multipliers are above 1 for spells aimed at friendly minions and below 1 for
                // those aimed at enemies, matching their descriptions: 1.5 for up, 0.7 for down.
                powerUp.damageMiltiplier = 1.5f;
                return powerUp;
            case 14:
                PowerDownElixir powerDown = gameObject.AddComponent<PowerDownElixir>();
                powerDown.damageMiltiplier = 0.7f;
                return powerDown;
            case 15:
                MoveSpeedUpElixir speedUp = gameObject.AddComponent<MoveSpeedUpElixir>();
                speedUp.moveSpeedMiltiplier = 1.5f;
                return speedUp;
            case 16:
                MoveSpeedDownElixir speedDown = gameObject.AddComponent<MoveSpeedDownElixir>();
                speedDown.moveSpeedMiltiplier = 0.7f;
                return speedDown;
            case 17:
                FortUp fortUp = gameObject.AddComponent<FortUp>();
                fortUp.fortingMiltiplier = 1.2f;
                fortUp.repeat = 1;
                return fortUp;
            case 18:
                Innovations innovations = gameObject.AddComponent<Innovations>();
                innovations.damageMiltiplier = 1.2f;
                innovations.repeat = 1;
                return innovations;
            default:
                Fog fog = gameObject.AddComponent<Fog>();
                fog.duration = 5;
                return fog;
        }
    }
}
