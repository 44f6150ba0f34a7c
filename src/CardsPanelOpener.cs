/*
 * Opens the levels panel on load when GameInfo.win shows that the last match was won.
 */
using UnityEngine;

public class CardsPanelOpener : MonoBehaviour
{
    public GameObject levelsPanel;

    void Start()
    {
        if (GameInfo.win == true)
        {
            levelsPanel.SetActive(true);
        }
    }

    void Update()
    {

    }
}
