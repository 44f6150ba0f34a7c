/*
 * Colors one board zone in each LateUpdate. While a card is selected, player zones show
 * availableColor and bot zones show unavailableColor; otherwise the zone shows clearColor. It also
 * runs the zone's fog through the FogStage cycle none, appearing, yes, disappearing. The two
 * coroutines fade the fog sprite's alpha and set the settled stage when they finish. A non-trigger
 * collider entering the zone hands ownership to that collider's MonsterCard owner, which changes
 * both the coloring and the fog.
 */
using UnityEngine;

public class AreaAvailability : MonoBehaviour
{
    public Color availableColor;
    public Color unavailableColor;
    public Color fullColor;
    public Color clearColor;

    public SpriteRenderer fogSprite;

    public bool alwaysPlayers;

    public FogStage fogStage;
    public int fogAppearingTime;
    public int fogDisappearingTime;

    public Card.Owner owner;    
    
    void Start()
    {
    }

    void LateUpdate()
    {
        UpdateColor();
    }

    public void UpdateColor()
    {
        if (GameManager.cardSelected != null)
        {
            switch (owner)
            {
                case Card.Owner.bot:
                    GetComponent<SpriteRenderer>().color = unavailableColor;
                    break;
                case Card.Owner.player:
                    GetComponent<SpriteRenderer>().color = availableColor;
                    break;
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().color = clearColor;
        }
        ManageFog();
    }

    public void ManageFog()
    {
        // Fog covers only zones not owned by fogOwner, and clears from a zone that fogOwner takes.
        // The appearing and disappearing stages are not handled here, so a running fade is not
        // restarted every frame.
        if (GameManager.Instanse.fog && GameManager.Instanse.fogOwner != owner)
        {
            switch (fogStage)
            {
                case FogStage.none:
                    StartCoroutine(FogAppear(fogAppearingTime));
                    fogStage = FogStage.appearing;
                    break;
                case FogStage.yes:
                    fogSprite.color = fullColor;
                    break;
            }
        }
        else
        {
            switch (fogStage)
            {
                case FogStage.yes:
                    StartCoroutine(FogDisappear(fogDisappearingTime));
                    fogStage = FogStage.disappearing;
                    break;
                case FogStage.none:
                    fogSprite.color = clearColor;
                    break;
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        try
        {
            // Trigger colliders are ignored, and a zone with alwaysPlayers never changes hands.
            // Any exception, such as one from a collider without a MonsterCard, is swallowed and
            // the owner stays as it was.
            if (!other.isTrigger)
            {
                if (!alwaysPlayers)
                {
                    owner = other.GetComponent<MonsterCard>().owner;
                }
            }
        }
        catch
        {
        }
    }

    public enum FogStage { none, appearing, yes, disappearing }

    public System.Collections.IEnumerator FogAppear(float appearingTime)
    {
        float t = 0;
        while (t < appearingTime)
        {
            // Alpha rises linearly with elapsed time: with appearingTime 2, t = 0.5 gives an alpha
            // of 0.25. The loop runs for at least appearingTime seconds and then marks the fog as
            // fully present.
            fogSprite.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, t / appearingTime));
            yield return new WaitForSeconds(Time.deltaTime);
            t += Time.deltaTime;
        }
        fogStage = FogStage.yes;
    }

    public System.Collections.IEnumerator FogDisappear(float disappearingTime)
    {
        float t = 0;
        while (t < disappearingTime)
        {
            fogSprite.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, t / disappearingTime));
            yield return new WaitForSeconds(Time.deltaTime);
            t += Time.deltaTime;
        }
        // Only after this reset can ManageFog start a new fade, since it ignores the disappearing
        // stage.
        fogStage = FogStage.none;
    }

}
