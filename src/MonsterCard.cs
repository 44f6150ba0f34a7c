using UnityEngine;

/// <summary>
/// A monster's card and stats. The inspector values are the level 0 base, taken in Awake, so the
/// stats can be rebuilt for any level. In the hand, Summon puts the card's monster on the board.
/// </summary>
public class MonsterCard : Card, IPlayable
{
    public float maxHP;
    public float movespeed;
    public float damage;
    public float attackspeed;
    public float range;
    /// <summary>
    /// 0 is melee.
    /// </summary>
    public int monstertype;

    float baseMaxHP;
    float baseDamage;

    void Awake()
    {
        baseMaxHP = maxHP;
        baseDamage = damage;
    }

    /// <summary>
    /// Adds 10% per level to HP and damage, as the spells scale: base 100 at level 2 gives 120.
    /// </summary>
    public void InitiallizeCharacteristicks(int level)
    {
        maxHP = baseMaxHP * (1f + 0.1f * level);
        damage = baseDamage * (1f + 0.1f * level);
    }

    public void UpdateCharacteristicks()
    {
        InitiallizeCharacteristicks(GameInfo.cardLevels[cardID]);
    }

    public void Summon(Card.Owner owner, Vector3 position)
    {
        GameObject monster = Instantiate(GameManager.Instanse.monsters[cardID], position, Quaternion.identity);
        monster.transform.SetParent(GameManager.Instanse.board.transform);
        monster.GetComponent<MonsterCard>().owner = owner;
        monster.GetComponent<MonsterCard>().InitiallizeCharacteristicks(GameInfo.cardLevels[cardID]);

        if (owner == Card.Owner.player)
        {
            Cooldown();
        }
    }
}
