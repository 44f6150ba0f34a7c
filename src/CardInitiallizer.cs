/*
 * At start, moves each deck card onto its slot position in GameManager.cardPlaces. Each card is
 * looked up in cards by its ID from GameInfo.cardsSelectedIDs.
 */
using UnityEngine;

public class CardInitiallizer : MonoBehaviour
{
    public GameObject[] cards;
    void Start()
    {
        InitiallizeCards();
    }

    void Update()
    {
       
    }

    public void InitiallizeCards()
    {
        for (int i = 0; i < GameInfo.cardsSelectedIDs.Length; i++)
        {
            cards[GameInfo.cardsSelectedIDs[i]].transform.position = GameManager.Instanse.cardPlaces[i].position;
        }
    }
}
