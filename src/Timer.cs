using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a chest's timer: shows the time left to open the chest as h:mm:ss.
/// </summary>
public class Timer : MonoBehaviour
{
    void Update()
    {
        System.TimeSpan left = System.TimeSpan.FromSeconds((int)ChestManager.remainingTimeToOpen);
        GetComponent<Text>().text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
