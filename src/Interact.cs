/*
 * Maps the tag of the object the player stands at to a dialogue line. Player sets objtag on
 * trigger entry, sets open to true and calls DoStuff. Interaction then picks the line by tag and
 * passes it to the DialogueWindow on "ScriptBlock", whose close later clears open. Tags that show
 * no dialogue clear open here instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interact : MonoBehaviour
{
    /// <summary>
    /// Stays true while a dialogue is showing. Player checks it to block new interactions, and
    /// DialogueWindow clears it on close. Interaction clears it at once when it opens no dialogue.
    /// </summary>
    public bool open;
    private DialogueWindow dw;

    public string objtag;

    // Start is called before the first frame update
    void Start()
    {
        
        // Interact and DialogueWindow sit on the same "ScriptBlock" object and find each other by
        // that name.
        dw = GameObject.Find("ScriptBlock").GetComponent<DialogueWindow>();

    }

    IEnumerator Interaction(string s)
    {
        

        // The whole switch runs at the coroutine's first step, before its only yield, so objtag is
        // read and cleared within the DoStuff call.
        switch (s)
        {
            

            case "falling":
                dw.OpenDialogue("UWWAAAAA");
                break;
            case "painting1":
                dw.OpenDialogue("Picture of me and Wallbert after our dad didn't take us to the zoo. Good times.");
                break;
            case "lockeddoor":
                dw.OpenDialogue("Did I really think daddy would leave it open?");
                break;
            case "scratchywall":
                dw.OpenDialogue("Molly: Wallbert? Wallbert? Is that you in the wall, my brother Wallbert. Oh, it was just a mouse. How sad. I miss Wallbert.");
                break;
            case "painting2":
                dw.OpenDialogue("Picture of mommy before I was born. There's something weird about this picture. What's that thing on mommys face? Oh... A smile...");
                break;
            case "painting3":
                dw.OpenDialogue("That's a picture of daddy before the accident... That's what he calls me.");
                break;
            case "painting4":
                dw.OpenDialogue("Picture of Chad, opening his present. A new TV. I got to keep the box. Best. Birthday. Ever.");
                break;
            case "tv":
                dw.OpenDialogue(".. I don't feel like watching my cardboard TV.");
                break;
            case "daddy":
                // An empty line still opens the window. The typing loop does not run, the panel
                // fades in and closes on its own about two seconds later, and open stays true
                // until then.
                dw.OpenDialogue("");
                break;
            case "bed":
                dw.OpenDialogue("I can't sleep.");
                break;
            case "holeinthewall":
                dw.OpenDialogue("");
                break;
            case "chadstoilet":
                dw.OpenDialogue("Chad: Go away! I'm taking a Molly!");
                break;
            case "chadsbed":
                dw.OpenDialogue("Better not touch Chad's bed. There's still a dent in the wall from the last time I did. Luckily my head softened the blow.");
                break;
            case "wallbertinthewall":
                dw.OpenDialogue("");
                break;
            case "chad":
                dw.OpenDialogue("");
                break;
            case "crumbs":
                dw.OpenDialogue("Mmmmm. A floor snack.");
                break;
            case "burntmeal":
                dw.OpenDialogue("");
                break;
            case "beer":
                dw.OpenDialogue("");
                break;
            case "belt":
                dw.OpenDialogue("");
                break;
            case "crackinthefloor":
                dw.OpenDialogue("");
                break;
            case "hammer":
                dw.OpenDialogue("");
                break;
            case "crackedwall":
                dw.OpenDialogue("If I had something hard enough I think I could smash the crack bigger and get in.");
                break;
            case "picture5":
                dw.OpenDialogue("");
                break;
            case "pictures6":
                dw.OpenDialogue("");
                break;
            case "fireplace":
                dw.OpenDialogue("");
                break;
            case "teddy":
                dw.OpenDialogue("");
                break;
            case "window":
                dw.OpenDialogue("");
                break;
            case "candywrapper":
                dw.OpenDialogue("I'll never forget the taste of chocolate. After Chad finished eating all the candies, I got to lick all the wrappers.");
                break;
            case "chadscloset":
                dw.OpenDialogue("You found a key!");
                break;

            // A "door" tag shows no dialogue, so open is cleared at once to let the next Z press
            // through.
            case "door":
                open = false;
                break;

            // An empty tag, set when the player leaves an object, joins the default case: it logs
            // a message and clears open.
            case "":
            default:
               print("Nothing to do");
                open = false;
                break;
        }
        // After clearing, a repeat DoStuff without a new trigger entry reaches the default case.
        objtag = "";
        yield return 0;
    }
    
    /// <summary>
    /// Called by Player on a Z press. objtag must be set beforehand, because it is read when the
    /// coroutine starts.
    /// </summary>
    public void DoStuff()
    {
        StartCoroutine(Interaction(objtag));
    }
}
