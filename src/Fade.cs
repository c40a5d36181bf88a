/*
 * Fades a full-screen canvas group. Fades(true) raises alpha from 0 toward 1 to cover the screen,
 * and Fades(false) lowers it, in about 20 steps of at least 0.01 seconds each. Start fades in once
 * the scene opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Fade : MonoBehaviour
{
    CanvasGroup cg;

    // Start is called before the first frame update
    void Start()
    {

        cg = GetComponent<CanvasGroup>();
       CallFade(false);
    }

    IEnumerator Fades(bool fadeOut)
    {
        for (float i = 0f; i < 1f; i+=0.05f)
        {
            yield return new WaitForSeconds(0.01f);
            if (fadeOut)
            {
                cg.alpha = i;
            }
            if (!fadeOut)
            {
                cg.alpha = 1f - i;
            }
        }
       
        // The float steps stop short of 1, so the end value is set exactly.
        if (!fadeOut)
        {
            cg.alpha = 0f;
        }
        if (fadeOut)
        {
            cg.alpha = 1f;
        }

    }

    public void CallFade(bool fadeOut)
    {

        StartCoroutine(Fades(fadeOut));
    }
}
