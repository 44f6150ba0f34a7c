using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Pixel height of the ad banner at the bottom of the screen, set in the scene.
    /// </summary>
    public float bannerHeight;
}
