using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel with a title and two options. Show keeps both callbacks; each option's button calls
/// its own with true and hides the panel.
/// </summary>
public class SharingUI : MonoBehaviour
{
    public static SharingUI Instance;

    public GameObject panel;
    public Text titleText;
    public Text firstLabelText;
    public Text secondLabelText;

    Action<bool> onFirst;
    Action<bool> onSecond;

    void Awake()
    {
        Instance = this;
    }

    public void Show(string title, string firstLabel, string secondLabel, Action<bool> onFirst, Action<bool> onSecond)
    {
        titleText.text = title;
        firstLabelText.text = firstLabel;
        secondLabelText.text = secondLabel;
        this.onFirst = onFirst;
        this.onSecond = onSecond;
        panel.SetActive(true);
    }

    public void OnFirstButton()
    {
        panel.SetActive(false);
        onFirst(true);
    }

    public void OnSecondButton()
    {
        panel.SetActive(false);
        onSecond(true);
    }
}
