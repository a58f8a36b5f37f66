/*
 * Shows a cycling run of dots, from one up to MaxDots, adding one every IncDotsDelay seconds. With
 * the defaults the text reads "..", "...", "." and so on, and the first change comes after one
 * delay.
 */
using UnityEngine;
using TMPro;

public class CDotsAnim : MonoBehaviour
{
    public TextMeshProUGUI DotsText;
    
    public int MaxDots = 3;
    public float IncDotsDelay = 0.5f;

    private int CurrentDots;
    private float IncDotsCurrent;

    void Start()
    {
        IncDotsCurrent = 0.0f;
        CurrentDots = 1;
    }

    void Update()
    {
        IncDotsCurrent += Time.deltaTime;
        if (IncDotsCurrent >= IncDotsDelay)
        {
            IncDotsCurrent = 0.0f;
            CurrentDots++;
            if (CurrentDots > MaxDots)
            {
                CurrentDots = 1;
            }
            string DotsString = string.Empty;
            for (int DotsIndex = 0; DotsIndex < CurrentDots; DotsIndex++)
            {
                DotsString += ".";
            }
            if (DotsText != null)
            {
                DotsText.text = DotsString;
            }
        }
    }
}
