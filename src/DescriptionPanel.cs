/*
 * Fills a card description screen each time its GameObject is activated. It first refreshes every
 * card's stats from the saved levels in GameInfo.cardLevels. It then writes the described card's
 * level, sprite, name, description and up to five stat lines. describedCardID must be set before
 * activation, and it indexes cards, descriptions, GameInfo.cardLevels and CardInfo.Instance.Cards,
 * so all of them must list the cards in the same order. IDs 10 to 19 are spells with their own
 * components, and any other ID is read as a monster.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionPanel : MonoBehaviour {
	/// <summary>
	/// Card objects in ID order. Entries 0 to 9 need a MonsterCard and the rest a SpellCard,
	/// because UpdateCardCharacteristicks fetches those components by index.
	/// </summary>
	public GameObject[] cards;
	/// <summary>
	/// Set by the caller before the panel is enabled. OnEnable reads it once, so a change while the
	/// panel is shown only appears after it is reactivated.
	/// </summary>
	public int describedCardID;
	public Text describedCardNametext;
	public Text descriptionText;
	public string[] descriptions;
	public Image describedCardImage;
	public Text describedCardLevelText;
	/// <summary>
	/// Every branch of UpdateCharacteristicks writes indices 0 to 4, so at least five entries are
	/// needed. Unused lines are blanked so that text from the previously described card does not
	/// remain.
	/// </summary>
	public Text[] characteristicksTexts;

	// Use this for initialization
	void Start()
    {

	}
	
	// Update is called once per frame
	void Update()
    {

	}

	/// <summary>
	/// Deactivating is what lets the next SetActive(true) fire OnEnable again and redraw for a new
	/// ID.
	/// </summary>
	public void Back()
    {
		gameObject.SetActive(false);
	}

	void OnEnable()
    {
		// Runs first so the card components hold level-adjusted values before their numbers are
		// copied into the texts.
		UpdateCharacteristicks();
		UpdateCardLevel();
		UpdateCardImage();
		UpdateCardNameText();
		UpdateDescription();
	}

	void UpdateCardLevel()
    {
		describedCardLevelText.text = string.Format("Level: {0}", GameInfo.cardLevels[describedCardID]);
	}

	void UpdateCardImage()
    {
		// The sprite comes from CardInfo.Instance.Cards, not from the cards array used for the
		// name and stats.
		describedCardImage.sprite = CardInfo.Instance.Cards[describedCardID].GetComponent<Image>().sprite;
	}

	void UpdateCardNameText()
    {
		// The GameObject's own name is the displayed card name.
		describedCardNametext.text = cards[describedCardID].name;
	}

	void UpdateDescription()
    {
		descriptionText.text = descriptions[describedCardID];
	}

	void UpdateCardCharacteristicks()
    {
		// Every card is recalculated, not only the described one. A spell's scaled values come
		// from InitiallizeSpellEffect with that card's saved level.
		for (int i = 0; i < cards.Length; i++)
        {
			// Index 10 is the boundary: 0 to 9 are treated as monsters and 10 onward as spells.
			if(i < 10)
            {
				cards[i].GetComponent<MonsterCard>().UpdateCharacteristicks();
			}
			else
            {
				cards[i].GetComponent<SpellCard>().InitiallizeSpellEffect(GameInfo.cardLevels[i]);
			}
		}
	}

	void UpdateCharacteristicks()
    {
		UpdateCardCharacteristicks();
		// Each case knows which spell component sits on that ID, and IDs outside 10 to 19 fall
		// through to the monster stats in default.
		switch (describedCardID)
        {
			case 10:
                {
					// Shows one decimal by scaling by 10, rounding and dividing back: 12.345
					// becomes 123.45, rounds to 123 and shows as 12.3.
					characteristicksTexts[0].text = string.Format("Damage to minions: {0}", (Mathf.Round(cards[describedCardID].GetComponent<Lightning>().minionDamage * 10.0f) / 10.0f));
					characteristicksTexts[1].text = string.Format("Damage to castle: {0}", (Mathf.Round(cards[describedCardID].GetComponent<Lightning>().castleDamage * 10.0f) / 10.0f));
					characteristicksTexts[2].text = string.Format("Number of targets: {0}", Mathf.Round(cards[describedCardID].GetComponent<Lightning>().repeat *10.0f)/ 10.0f);
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 11:
                {
					characteristicksTexts[0].text = string.Format("Damage to castle: {0}", (Mathf.Round(cards[describedCardID].GetComponent<Earthshake>().castleDamage * 10.0f) / 10.0f));
					characteristicksTexts[1].text = string.Format("Number of impulses: {0}", Mathf.Round(cards[describedCardID].GetComponent<Earthshake>().repeat * 10.0f) / 10.0f);
					characteristicksTexts[2].text = "Targets: all towers";
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 12:
                {
					characteristicksTexts[0].text = string.Format("Damage to minions: {0}", (Mathf.Round(cards[describedCardID].GetComponent<Epidemy>().minionDamage * 10.0f) / 10.0f));
					characteristicksTexts[1].text = "Targets: all minions";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 13:
                {
					characteristicksTexts[0].text = string.Format("Damage multiplier: x{0}", (Mathf.Round(cards[describedCardID].GetComponent<PowerUpElixir>().damageMiltiplier * 10.0f) / 10.0f));
					characteristicksTexts[1].text = "Targets: all frendly minions";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 14:
                {
					characteristicksTexts[0].text = string.Format("Damage multiplier: x{0}", (Mathf.Round(cards[describedCardID].GetComponent<PowerDownElixir>().damageMiltiplier * 10.0f)  /10.0f));
					characteristicksTexts[1].text = "Targets: all enemy minions";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 15:
                {
					characteristicksTexts[0].text = string.Format("Movespeed multiplier: x{0}", (Mathf.Round(cards[describedCardID].GetComponent<MoveSpeedUpElixir>().moveSpeedMiltiplier * 10.0f) / 10.0f));
					characteristicksTexts[1].text = "Targets: all frendly minions";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 16:
                {
					characteristicksTexts[0].text = string.Format("Movespeed multiplier: x{0}", (Mathf.Round(cards[describedCardID].GetComponent<MoveSpeedDownElixir>().moveSpeedMiltiplier * 10.0f) / 10.0f));
					characteristicksTexts[1].text = "Targets: all enemy minions";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 17:
                {
					characteristicksTexts[0].text = string.Format("Health multiplier: x{0}", (Mathf.Round(cards[describedCardID].GetComponent<FortUp>().fortingMiltiplier * 10.0f )/10.0f));
					characteristicksTexts[1].text = "Targets: all frendly towers";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 18:
                {
					characteristicksTexts[0].text = string.Format("Damage multiplier: x{0}", (Mathf.Round(cards[describedCardID].GetComponent<Innovations>().damageMiltiplier * 10.0f) / 10.0f));
					characteristicksTexts[1].text = "Targets: all frendly towers";
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			case 19:
                 {
					characteristicksTexts[0].text = string.Format("Duration: {0}s", (Mathf.Round(cards[describedCardID].GetComponent<Fog>().duration * 10.0f) / 10.0f));
					characteristicksTexts[1].text = string.Empty;
					characteristicksTexts[2].text = string.Empty;
					characteristicksTexts[3].text = string.Empty;
					characteristicksTexts[4].text = string.Empty;
					break;
                }
			default:
                {
					characteristicksTexts[0].text = string.Format("Health: {0}", (Mathf.Round(cards[describedCardID].GetComponent<MonsterCard>().maxHP * 10.0f) / 10.0f));
					characteristicksTexts[1].text = string.Format("Movespeed: {0}", (Mathf.Round(cards[describedCardID].GetComponent<MonsterCard>().movespeed * 10.0f) / 10.0f));
					characteristicksTexts[2].text = string.Format("Damage: {0}", (Mathf.Round(cards[describedCardID].GetComponent<MonsterCard>().damage * 10.0f) / 10.0f));
					characteristicksTexts[3].text = string.Format("Attackspeed: {0}", (Mathf.Round(cards[describedCardID].GetComponent<MonsterCard>().attackspeed * 10.0f) / 10.0f));

					// monstertype 0 shows as melee with no number, and any other type prints the
					// range value.
					if (cards[describedCardID].GetComponent<MonsterCard>().monstertype == 0)
                    {
						characteristicksTexts[4].text = "Range: meelee";
					}
					else
                    {
						characteristicksTexts[4].text = string.Format("Range: {0}", (Mathf.Round(cards[describedCardID].GetComponent<MonsterCard>().range * 10.0f) / 10.0f));
					}
					break;
    			}
		}			
	}
}
