/*
 * Drives a health-bar Slider from currentHP every frame and fades its background and fill images.
 * The bar starts invisible. OnDamageTaken shows it at full opacity and flags a restart, and the
 * next Update launches Disappear. Disappear waits startDisappearTime and then fades both images
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HPslider : MonoBehaviour
{
    public Image BackgroundImage;
    public Image FillImage;

    public float maxHP;
    public float currentHP;

    public float disappearTime;
    public float startDisappearTime;

    public bool changing;

    public bool isDisappear = true;

	void Awake ()
    {
		
	}

    private void Start()
    {
        GetComponent<Slider>().maxValue = maxHP;
        GetComponent<Slider>().value = currentHP;

        changing = true;

        BackgroundImage.color = new Vector4(1f, 1f, 1f, 0f);
        FillImage.color = new Vector4(1f, 1f, 1f, 0f);
    }

    // Update is called once per frame
    void Update ()
    {
        GetComponent<Slider>().value = currentHP;

        if(isDisappear == false)
        {
            // Started by name so that StopCoroutine("Disappear") in OnDamageTaken can stop it. The
            // flag is reset right away, so there is one start per damage event.
            StartCoroutine("Disappear");
            isDisappear = true;
        }
    }

    public IEnumerator Disappear()
    {
        yield return new WaitForSeconds(startDisappearTime);

        float t = 0;

        while(t < disappearTime)
        {
            // Alpha falls on a quadratic curve: with disappearTime 2 and t 1 the ratio is 1/4 and
            // alpha is 0.75. The fade is slow at first and fast near the end.
            BackgroundImage.color = new Vector4(1f,1f,1f,Mathf.Lerp(1f, 0f, (t * t) / (disappearTime*disappearTime) ));
            FillImage.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, (t * t) / (disappearTime * disappearTime)));

            yield return new WaitForSeconds(Time.deltaTime);

            t += Time.deltaTime;
        }
    }

    public void OnDamageTaken()
    {
        // When changing is false, damage neither shows the bar nor restarts the fade.
        if(changing == true)
        {
            StopCoroutine("Disappear");

            BackgroundImage.color = new Vector4(1f, 1f, 1f, 1f);
            FillImage.color = new Vector4(1f, 1f, 1f, 1f);

            isDisappear = false;
        }
    }
}
