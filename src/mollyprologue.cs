/*
 * Types the public string s into this object's Text one character every 0.04 seconds, pausing an
 * extra half second after ".", "?" or "!", as DialogueWindow does. After the full text shows, it
 * waits three seconds and loads "SampleScene".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mollyprologue : MonoBehaviour
{
    public string s;
    private string sub;

    private Text t;
 
    private string checker;
    // Start is called before the first frame update
    void Start()
    {
       

        t = GetComponent<Text>();
        StartCoroutine(ScrollText());
    }

    IEnumerator ScrollText()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < s.Length; i++)
        {

            yield return new WaitForSeconds(0.04f);
            sub = s.Substring(0, i);
            t.text = sub;
            if (i > 0)
            {
                checker = s.Substring(i - 1, 1);
            }
            if (checker == "." || checker=="?" || checker=="!")
            {

                yield return new WaitForSeconds(0.5f);
            }
            checker = "";
        }








        // The loop stops one character short, so the full string is set here.
        t.text = s;
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("SampleScene");



    }
}
