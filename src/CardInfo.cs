/*
 * Runs the card collection screen. Each entry of Cards is a card image whose first child is an
 * overlay marking it unavailable, and cardsSelected are the deck slots, each holding a CardPlace
 * ID. On Start it loads the saved deck through GameInfo and classifies each card as open, locked
 * (already in the deck) or closed (negative level in GameInfo.cardLevels). It then paints sprites
 * and overlays to match. Replace moves a card into a deck slot, updates the slot,
 * GameInfo.cardsSelectedIDs and the overlays, and then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardInfo : MonoBehaviour
{
    public static CardInfo Instance;
    public GameObject[] Cards;
    public GameObject[] cardsSelected;

    public Sprite cardUnavailable;
    public Sprite[] openCardSprites;
    public Sprite closedCardMinionSprite;
    public Sprite closedCardSpellSprite;

    public Color clearColor;
    public Color visibleColor;

    public enum CardAvailability { open, locked, closed}
    public CardAvailability[] cardAvailabilities;

    public static float timeToOpenChest;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The saved deck must be loaded and applied before availabilities are computed, because
        // "locked" means present in cardsSelected.
        GameInfo.Instance.LoadSelectedCards();
        GameInfo.Instance.SetSelectedCards();
        UpdateCardAvailabilities();

        UpdateSpritesForSelectedCards();
        DisableSelectedCards();

        UpdateCardImages();
    }

    void Update()
    {

    }

    public void SetColorToUnavailabilityImage(int cardID, Color color)
    {
        Cards[cardID].transform.GetChild(0).gameObject.GetComponent<Image>().color = color;
    }

    public void SetActiveUnawailabilityImage(int cardID)
    {
        Cards[cardID].transform.GetChild(0).gameObject.SetActive(true);
    }

    public void SetInactiveUnawailabilityImage(int cardID)
    {
        Cards[cardID].transform.GetChild(0).gameObject.SetActive(false);
    }

    public void Replace(GameObject target, GameObject place)
    {
        place.GetComponent<Image>().sprite = target.GetComponent<Image>().sprite;

        // target is the card being placed and place is the deck slot. The card snaps back to the
        // position it had on its first frame.
        target.transform.position = target.GetComponent<CardPlace>().initialPosition;

        // The card leaving the slot has its overlay hidden. This must run before place.cardID is
        // overwritten below, or the wrong card would be freed.
        SetInactiveUnawailabilityImage(place.GetComponent<CardPlace>().cardID);

        ChangeCardSelectedIDs(target.GetComponent<CardPlace>().cardID, place.GetComponent<CardPlace>().cardPlaceID);

        place.GetComponent<CardPlace>().cardID = target.GetComponent<CardPlace>().cardID;

        GameInfo.cardsSelectedIDs[place.GetComponent<CardPlace>().cardPlaceID] = target.GetComponent<CardPlace>().cardID;

        CardInfo.Instance.SetActiveUnawailabilityImage(target.GetComponent<CardPlace>().cardID);

        GameInfo.Instance.SaveSelectedCards();
    }

    public void ChangeCardSelectedIDs(int newID, int cardPlaceID)
    {
        cardsSelected[cardPlaceID].GetComponent<CardPlace>().cardID = newID;
    }

    public void DisableSelectedCards()
    {
        for (int i = 0; i < cardsSelected.Length; i++)
        {
            int cardID = cardsSelected[i].GetComponent<CardPlace>().cardID;
            SetActiveUnawailabilityImage(cardID);           
        }
    }

    public void UpdateCardImages()
    {
        UpdateCardAvailabilities();

        // Cards, cardAvailabilities and openCardSprites are indexed by the same ID, so each must
        // be at least as long as GameInfo.cardLevels.
        for(int i = 0; i < GameInfo.cardLevels.Length; i++)
        {
            switch (cardAvailabilities[i])
            {
                case CardAvailability.open:                    
                    SetSpriteToCard(i, openCardSprites[i]);
                    SetInactiveUnawailabilityImage(i);
                    SetColorToUnavailabilityImage(i, visibleColor);
                    break;
                case CardAvailability.locked:                    
                    SetSpriteToCard(i, openCardSprites[i]);
                    SetActiveUnawailabilityImage(i);
                    SetColorToUnavailabilityImage(i, visibleColor);
                    break;
                case CardAvailability.closed:                    
                    // IDs below 10 are monsters and the rest are spells, so a closed card shows
                    // the matching back. Its overlay is made clear rather than hidden.
                    if(i < 10) SetSpriteToCard(i, closedCardMinionSprite);
                    else SetSpriteToCard(i, closedCardSpellSprite);
                    SetActiveUnawailabilityImage(i);
                    SetColorToUnavailabilityImage(i, clearColor);
                    break;
            }
        }
    }

    public void SetSpriteToCard(int cardID, Sprite sprite)
    {
        Cards[cardID].GetComponent<Image>().sprite = sprite;
    }    

    private bool CardIsNotSelected(int cardID)
    {
        for(int i = 0; i < cardsSelected.Length; i++)
        {
            if (cardsSelected[i].GetComponent<CardPlace>().cardID == cardID) return false;
        }
        return true;
    }

    public void UpdateSpritesForSelectedCards()
    {
        for (int i = 0; i < cardsSelected.Length; i++)
        {
            cardsSelected[i].GetComponent<Image>().sprite = Cards[cardsSelected[i].GetComponent<CardPlace>().cardID].GetComponent<Image>().sprite;
        }
    }

    public void UpdateCardAvailabilities()
    {
        for(int i = 0; i < Cards.Length; i++)
        {
            // Every index of Cards must exist in GameInfo.cardLevels. A negative level marks a
            // card that is not yet unlocked. An unlocked card counts as locked while any deck slot
            // holds its ID.
            if (GameInfo.cardLevels[i] < 0) cardAvailabilities[i] = CardAvailability.closed;
            else if (CardIsNotSelected(i)) cardAvailabilities[i] = CardAvailability.open;
            else cardAvailabilities[i] = CardAvailability.locked;
        }        
    }
}
