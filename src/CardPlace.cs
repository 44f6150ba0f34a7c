/*
 * Stores a card's ID and slot ID, plus the position it had on its first frame, which is used to
 * snap it back.
 */
using UnityEngine;

public class CardPlace : MonoBehaviour
{
    public Vector3 initialPosition;
    private bool firstUpdate;

    public int cardID;
    public int cardPlaceID;
    
    void Start()
    {
        firstUpdate = true;
    }

    void Update()
    {
        if (firstUpdate)
        {
            // The position is read on the first Update rather than in Start, so moves made during
            // any component's Start are included.
            initialPosition = transform.position;
            firstUpdate = false;
        }

    }
}
