/*
 * Drives the opponent's side of a match. A list of slots each holds the game time at which that
 * slot next plays a card, and Update fires every slot whose time has passed. A fired slot picks a
 * random monster or spell from GameManager's pools and plays it for the bot. It then pushes its
 * own time forward by that card's cooldown. Both the slot count and the level of summoned monsters
 * grow with GameInfo.winStreak.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIBot : MonoBehaviour
{
    private int level;

    private List<float> summonTime;
    private int summonTimeCapasity;

    public int summonTimeBaseCapasity;
    public float summonTimeSkaler;

    public Transform[] spawnPositions;

    void Start()
    {
        level = AchievementsManager.CurrentLvl + GameInfo.winStreak;

        InitiallizeSummonTime();
    }

    void Update()
    {
        for (int i = 0; i < summonTime.Count; i++)
        {
            if (Time.time > summonTime[i])
            {
                CastOrSummon(i);
            }
        }
    }

    private void CastOrSummon(int i)
    {
        // Random.Range with int arguments excludes the upper bound, so cardType is 0 or 1, and
        // summoning and casting are equally likely.
        int cardType = Random.Range(0, 2);

        if (cardType == 1)
        {
            Summon(i);
        }
        else
        {
            Cast(i);
        }
    }

    private void Summon(int i)
    {
        GameObject monster = GetRandomMonster();

        Vector3 position = GetRandomPosition();

        GameObject summoned = Instantiate(monster, position, Quaternion.identity);
        summoned.transform.SetParent(GameManager.Instanse.board.transform);
        summoned.GetComponent<Card>().level += GameInfo.winStreak;
        int cardID = summoned.GetComponent<Card>().cardID;
        summoned.GetComponent<Monster>().InitiallizeCharacteristicks(GameInfo.cardLevels[cardID]);

        // Rescheduling the slot by the card's cooldown is what stops Update from firing it again
        // on the next frame.
        summonTime[i] = Time.time + summoned.GetComponent<Card>().cooldown;
    }

    private void Cast(int i)
    {
        GameObject spell = GetRandomSpell();

        spell.GetComponent<IPlayable>().Summon(Card.Owner.bot, Vector3.zero);

        summonTime[i] = Time.time + spell.GetComponent<Card>().cooldown;
    }

    private GameObject GetRandomMonster()
    {
        int i = Random.Range(0, GameManager.Instanse.monsters.Length);
        return GameManager.Instanse.monsters[i];
    }

    private Vector3 GetRandomPosition()
    {
        int i = Random.Range(0, spawnPositions.Length);
        return spawnPositions[i].position;
    }

    private GameObject GetRandomSpell()
    {
        int i = Random.Range(0, GameManager.Instanse.spellCards.Length);
        return GameManager.Instanse.spellCards[i];
    }

    public void InitiallizeSummonTime()
    {
        summonTime = new List<float>();
        // Example: a base of 2, winStreak 3 and a scaler of 0.5 give 2 + (int)1.5 = 3 slots. Each
        // slot starts at time 0, so every slot fires on the first Update.
        summonTimeCapasity = summonTimeBaseCapasity + (int)(GameInfo.winStreak * summonTimeSkaler);
        for (int i = 0; i < summonTimeCapasity; i++)
        {
            summonTime.Add(0);
        }
    }
}
