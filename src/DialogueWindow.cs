/*
 * Shows one line of text in a UI panel and closes it by itself. OpenDialogue starts a fade-in of
 * the "UIC" canvas group and, at the same time, a coroutine that types the line into
 * "DialogueText". After the full line and a one-second wait, CloseDialogue fades the panel out and
 * clears the open flag on the Interact found on "ScriptBlock".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueWindow : MonoBehaviour
{
    public string sub;

    public string selectedline;
    public float textspeed;
    public CanvasGroup cg;
    public Text t;
    public string checker;
    
    // Start is called before the first frame update
    void Start()
    {
        cg = GameObject.Find("UIC").GetComponent<CanvasGroup>(); t = GameObject.Find("DialogueText").GetComponent<Text>();
        cg.interactable = false;
        
        
    }

    public void OpenDialogue(string line)
    {
        sub = "";
        StartCoroutine(ChangeAlpha(true));
        selectedline = line;
        StartCoroutine(ScrollText());

    }

    IEnumerator ChangeAlpha(bool fadeIn)
    {
        for (float i = 0; i < 1f; i += 0.05f)
        {
            yield return new WaitForSeconds(0.01f);
            if (!fadeIn)
            {
                cg.alpha = 1f - i;
               
            }
            if (fadeIn)
            {
                cg.alpha = i;
                
            }

        }
        if (!fadeIn)
        {
            cg.alpha = 0;
        }
        if (fadeIn)
        {
            cg.alpha = 1f;
        }

    }

    IEnumerator ScrollText()
    {
        yield return new WaitForSeconds(1f);
        // Each pass shows only the first i characters, so the loop never shows the whole line; the
        // assignment after the loop does that. checker holds the last shown character: for "Hi.
        // Yo", at i = 3 the text is "Hi." and checker is ".", so typing pauses an extra half
        // second.
        for (int i = 0; i < selectedline.Length; i++)
        {
            

            yield return new WaitForSeconds(textspeed);
            sub = selectedline.Substring(0, i);
            t.text = sub;
            if (i > 0)
            {
                checker = selectedline.Substring(i-1, 1);
            }
            if (checker == "." || checker == "?" || checker == "!")
            {
               
                yield return new WaitForSeconds(0.5f);
            }
            checker = "";
        }

        sub = selectedline;
        t.text = sub;
        // The panel becomes interactable only once the full line is shown.
        cg.interactable = true;
        yield return new WaitForSeconds(1f);


        CloseDialogue();
    }

    public void CloseDialogue()
    {
        sub = "";
        t.text = sub;
        selectedline = "";
        StartCoroutine(ChangeAlpha(false));
        cg.interactable = false;
        GameObject.Find("ScriptBlock").GetComponent<Interact>().open = false;
        
    }
}
