/*
 * Drags cards in world space. Pointer positions are converted with Camera.main.ScreenToWorldPoint
 * at depth 10 before raycasting and moving. Releasing over a player-owned AreaAvailability summons
 * the card's IPlayable at the pointer and puts the card back. Otherwise the card tweens back over
 * 0.5 seconds, and every release ends dragging and clears GameManager.cardSelected.
 */
using UnityEngine;

public class Drag1 : MonoBehaviour {
	
	public bool cardDragging;
	GameObject targetCard;
	GameObject moovingBackCard;
	public Vector3 screenSpace;
	public Vector3 offset;
	public Vector3 initialPosition;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			targetCard = GetClickedObject(); 
			if(targetCard != null)
            {
				initialPosition = targetCard.GetComponent<CardPlace>().initialPosition;
				GameManager.cardSelected = targetCard;
				screenSpace = targetCard.transform.position;
				// The offset is in world units, so the card keeps its grab point while following
				// the pointer.
				offset = initialPosition - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f));
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			TryToDoCard();
			cardDragging = false;
			targetCard = null;
			GameManager.cardSelected = null;
		}

		if(cardDragging)
        {
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f)) + offset;
			targetCard.transform.position = curPosition;
		}
	}

	GameObject GetClickedObject()
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(
		new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f)), Vector2.zero );

		if(hits.Length != 0)
        {
			foreach (RaycastHit2D item in hits)
            {
				if(item.collider.gameObject.CompareTag("CardCooldown"))
                {
					return null;
                }
            }
        }

		if(hits.Length != 0)
        {
			foreach (var item in hits)
            {
				if (item.collider.gameObject.CompareTag("Card"))
				{
					cardDragging = true;
					return item.collider.gameObject;
				}
			}
        }
		
		return null;
	}

	public void TryToDoCard()
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(
		new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f)), Vector2.zero);

		foreach (RaycastHit2D hit in hits)
		{
			// Areas whose owner is not the player are ignored, so the card returns instead.
			if(hit.collider.gameObject.CompareTag("AreaAvailability") && 
				hit.collider.gameObject.GetComponent<AreaAvailability>().owner == Card.Owner.player)
			{
				DoCard();
				return;			
			}
		}

		LeanTween.move(targetCard, initialPosition, 0.5f);
	}

	public void DoCard()
	{
		if(targetCard != null)
        {
			targetCard.GetComponent<IPlayable>().Summon(Card.Owner.player, 
			Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f)));
			// The card is put back instantly, without the tween used after a failed drop.
			targetCard.transform.position = initialPosition;
        }
	}
}
