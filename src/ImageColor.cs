/*
 * Makes the attached Image pulse by moving its alpha between about 0.3 and 1 in steps of 0.03
 * every 0.032 seconds. A coroutine started in OnEnable runs this loop. The fields persist between
 * runs, so the fade resumes from the last alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageColor : MonoBehaviour
{
    private bool is_up;
    private float ColorAlpha = 1f;

    void OnEnable()
    {
        StartCoroutine(ChangeColor());
    }
    void Start()
    {
       
    }

    void Update()
    {

    }
    private IEnumerator ChangeColor()
    {
        while (true)
        {
            // The direction flips only after a bound is crossed, so alpha can overshoot, e.g. 0.31
            // falls to 0.28 before rising.
            if (is_up)
            {
                ColorAlpha = ColorAlpha + 0.03f;
                if (ColorAlpha >= 1f)
                {
                    is_up = false;
                }
            }
            else
            {
                ColorAlpha = ColorAlpha - 0.03f;
                if (ColorAlpha <= 0.3f)
                {
                    is_up = true;
                }
            }
            // Only alpha changes; red, green and blue are read back from the current color.
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, ColorAlpha);
            yield return new WaitForSeconds(0.032f);
        }

    }
}
