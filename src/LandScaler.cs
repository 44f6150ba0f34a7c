using UnityEngine;

public class LandScaler : MonoBehaviour
{
    Vector3 baseScale;
    Vector3 initialPos;
    
    /// <summary>
    /// World-space size of the land at its base scale.
    /// </summary>
    float landHeight = 11.4f;
    float landWidth = 6.5f;

    void Awake()
    {
        baseScale = transform.localScale;
        initialPos = transform.position;

        // Runs in Awake and uses whatever GameInfo.Instance.bannerHeight holds at that moment, so
        // GameInfo must already exist.
        Resize();
    }

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stretches the land to the screen width and to the height above half the banner, scaling x
    /// and y separately, so the aspect ratio is not kept. A screen 10 units high gives scaleHeight
    /// 10 / 11.4 ≈ 0.877.
    /// </summary>
    void Resize()
    {
        // узнаем игровую ширину экрана
        float screenWidth = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10)).x - Camera.main.ScreenToWorldPoint(new Vector3(0,0,10)).x;
        // узнаем игровую высоту экрана
        float screenHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 10)).y - Camera.main.ScreenToWorldPoint(new Vector3(0, GameInfo.Instance.bannerHeight/2f, 10)).y;

        // узнаем отношение ширины экрана к ширине world-space'a
        float scaleWidth = screenWidth / landWidth;
        // узнаем отношение высоты экрана к высоте world-space'a
        float scaleHeight = screenHeight / landHeight;

        // Half the banner height in world units. The land is raised by this amount so the banner
        // strip does not cover it.
        float bannerHeightInWorldSpace = Camera.main.ScreenToWorldPoint(new Vector3(0, GameInfo.Instance.bannerHeight/2f, 10)).y - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10)).y;

        // двигаем ланд в позицию
        transform.position = new Vector3(initialPos.x, initialPos.y + bannerHeightInWorldSpace , initialPos.z);
        // ресизим ланд
        transform.localScale = new Vector3(scaleWidth * baseScale.x, scaleHeight * baseScale.y, 1);

        // узнаем расхождение ланда с сценой
        float screenAndLandHeightDiff = (landHeight - screenHeight) / 2f;

        // чтобы после скейла все встало, как нам надо
        transform.position = new Vector3(initialPos.x, transform.position.y - screenAndLandHeightDiff, initialPos.z);
    }

    void Count()
    {
        landHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 10)).y - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10)).y;
    }
}
