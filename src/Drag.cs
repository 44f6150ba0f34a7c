/*
 * Handles mouse input for hand cards using raw screen coordinates. A press on a Card-tagged object
 * selects it, and moving the pointer drags it at a fixed offset. On release the card is passed to
 * TryToDoCard, which either hands it to CardInfo.Instance.Replace over an area or tweens it back.
 * A release within epsilonToMoveMouse of the press counts as a click and also opens the
 * description panel.
 */
using UnityEngine;

public class Drag : MonoBehaviour {

	public bool cardDragging;
	GameObject targetCard;
	GameObject moovingBackCard;
	public GameObject descriptionPanel;
	public Vector3 screenSpace;
	public Vector3 offset;
	public Vector3 initialPosition;
	Vector3 mouseDownPosition;
	Vector3 mouseUpPosition;
	public float epsilonToMoveMouse;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			mouseDownPosition = Input.mousePosition;

			targetCard = GetClickedObject();
			if (targetCard != null)
			{
				initialPosition = targetCard.GetComponent<CardPlace>().initialPosition;
				GameManager.cardSelected = targetCard;
				screenSpace = targetCard.transform.position;
				// Keeps the card's rest position relative to the pointer, so dragging does not
				// snap its centre to the cursor.
				offset = initialPosition - Input.mousePosition;
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			mouseUpPosition = Input.mousePosition;

			// The press-to-release distance separates a drag from a click. On a click the card
			// still goes through TryToDoCard before the panel opens.
			if((mouseDownPosition - mouseUpPosition).magnitude > epsilonToMoveMouse)
            {
				if (targetCard != null)
				{
					TryToDoCard();
					cardDragging = false;
					targetCard = null;
					GameManager.cardSelected = null;
				}				
			}			
			else
            {
				if (targetCard != null)
				{
					TryToDoCard();
					ShowDescriptionPanel(targetCard.GetComponent<CardPlace>().cardID);
					targetCard = null;
					cardDragging = false;
				}
            }
		}

		if (cardDragging)
		{
			Vector3 curPosition = Input.mousePosition + offset;
			targetCard.transform.position = curPosition;
		}
	}

	void ShowDescriptionPanel(int describedCardID)
    {
		descriptionPanel.GetComponent<DescriptionPanel>().describedCardID = describedCardID;
		descriptionPanel.SetActive(true);
	}

	GameObject GetClickedObject()
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f), Vector2.zero );

		if(hits.Length != 0)
        {
			foreach (RaycastHit2D item in hits)
            {
				// A CardCooldown hit under the pointer blocks the press, even if a Card is hit
				// too.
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
		RaycastHit2D[] hits = Physics2D.RaycastAll(Input.mousePosition, Vector2.zero);

		foreach (RaycastHit2D hit in hits)
		{
			// The first AreaAvailability hit ends the method, so the return tween runs only when
			// no area is under the pointer.
			if (hit.collider.gameObject.CompareTag("AreaAvailability"))
			{
				CardInfo.Instance.Replace(targetCard, hit.collider.gameObject);
				return;
			}
		}

		LeanTween.move(targetCard, initialPosition, 0.5f);
	}
}
