// Plays the Unity engine's part for the scripts in src/: builds the game's three scenes and the
// Teleportblock prefab in code, runs frames on the stand-in in stubs/ and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Float parsing and any formatting that does not name a culture, such as the alpha's
        // ToString("F2") in Describe, then use '.' as the decimal point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Open leaves the menu built but not started, so the first status line shows the scene as
        // loaded, with its text as built.
        Open("menu");
        Console.WriteLine(Status());
        string line;
        // ReadLine gives null at the end of input, which ends the program; each command's reply is
        // printed on its own.
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    /// <summary>
    /// Registers the scenes and the prefab, then loads the scene.
    /// </summary>
    public static void Open(string scene)
    {
        // Each scene is a builder that Engine.Step runs when a LoadScene for that name comes due.
        // The dictionary entries are replaced on every Open, so Open can be called again, as the
        // tests do.
        Engine.scenes["menu"] = () =>
        {
            GameObject menu = Make("Menu", "Untagged", 0f, 0f);
            menu.AddComponent<Text>().text = "Press Z to start";
            menu.AddComponent<menuscript>().scenename = "prologue";
        };
        Engine.scenes["prologue"] = () =>
        {
            GameObject prologue = Make("Prologue", "Untagged", 0f, 0f);
            prologue.AddComponent<Text>();
            prologue.AddComponent<mollyprologue>().s = "The house is quiet. Where is Wallbert? I will find him!";
        };
        Engine.scenes["SampleScene"] = SampleScene;
        // A new GameObject joins the live objects when it is made, and Engine.Prefab takes it out
        // again, so the block sits only in the prefab store. Its Teleport has no teleport_to here.
        GameObject block = new GameObject("Teleportblock");
        block.AddComponent<Collider>();
        block.AddComponent<Teleport>();
        Engine.Prefab("Teleportblock", block);
        // LoadScene only names the next scene. The one Step after it removes every object left
        // from before and runs the builder at the end of that frame, so no Start has run on the
        // new objects until the next Step.
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    static void SampleScene()
    {
        // Make places objects on y = 0, so the camera's height is set on the next line, which
        // gives (0, 10, -10).
        GameObject cam = Make("Main Camera", "MainCamera", 0f, -10f);
        cam.transform.position = new Vector3(0f, 10f, -10f);
        cam.AddComponent<Camera>();
        GameObject fader = Make("Fader", "Untagged", 0f, 0f);
        fader.AddComponent<CanvasGroup>().alpha = 1f;
        fader.AddComponent<Fade>();
        // The dialogue panel starts hidden at alpha 0, while the fader starts at alpha 1, covering
        // the scene.
        Make("UIC", "Untagged", 0f, 0f).AddComponent<CanvasGroup>().alpha = 0f;
        Make("DialogueText", "Untagged", 0f, 0f).AddComponent<Text>();
        GameObject scripts = Make("ScriptBlock", "Untagged", 0f, 0f);
        scripts.AddComponent<Interact>();
        scripts.AddComponent<DialogueWindow>().textspeed = 0.05f;
        Make("ActionPrompt", "ui", 0f, 0f).AddComponent<Text>().text = "Z";

        // Only colliders on objects with a Rigidbody start trigger pairs in the stub, so the
        // player's box is the one that meets the examinables, the door, the trap and the areas.
        GameObject player = Make("Player", "Player", 0f, 0f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<Player>().items = new List<int>();
        GameObject model = Make("PlayerModel", "playermodel", 0f, 0f);
        // The parent setter keeps the world position, and every piece here is at the origin, so
        // the model and the animator sit with zero offset under the player.
        model.transform.parent = player.transform;
        Make("PlayerAnim", "playeranim", 0f, 0f).AddComponent<Animator>().transform.parent = model.transform;
        Make("GroundHook", "groundhook", 0f, 0f).AddComponent<ground>();

        // The examinables stand along x at 3, 6, -3 and -6 and along z at 3, each with the default
        // 1×1×1 box. The Box's empty tagg is what the tests use for the "Nothing to do" case.
        Examinable("Bed", "bed", 3f, 0f);
        Examinable("Painting", "painting1", 6f, 0f);
        Examinable("Box", "", -3f, 0f);
        Objects closet = Examinable("Closet", "chadscloset", -6f, 0f);
        closet.isitem = true;
        closet.itemid = 7;
        // The door's exit at (29.5, 0, 0) lies inside the molly area built below.
        Examinable("Door", "door", 0f, 3f).gameObject.AddComponent<Door>().newPosition = Make("DoorExit", "Untagged", 29.5f, 0f).transform;

        GameObject trap = Make("Trap", "Untagged", 0f, -3f);
        trap.AddComponent<Collider>();
        GroundType tile = trap.AddComponent<GroundType>();
        tile.imA = GroundType.MyType.TRAP;
        // TrapLanding is at (3, 0, 3), and the trap's sprite starts disabled.
        tile.teleportTarget = Make("TrapLanding", "Untagged", 3f, 3f).transform;
        GameObject sprite = Make("TrapSprite", "Untagged", 0f, -3f);
        sprite.AddComponent<SpriteRenderer>().enabled = false;
        sprite.transform.parent = trap.transform;

        GameObject teleporter = Make("Teleporter", "Untagged", 29.5f, -3f);
        teleporter.AddComponent<Collider>();
        teleporter.AddComponent<Teleport>().teleport_to = Make("TeleportLanding", "Untagged", 0f, 0f).transform;

        // The box spans half its size on each side of its centre: the random area covers x -7..7
        // and z -5..5, and the molly area covers x 24.5..34.5.
        Area("random", 0f, new Vector3(14f, 2f, 10f));
        Area("molly", 29.5f, new Vector3(10f, 2f, 10f));
    }

    static GameObject Make(string name, string tag, float x, float z)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, 0f, z);
        return o;
    }

    /// <summary>
    /// The tag stays "Untagged"; the line an examinable shows is chosen through tagg instead.
    /// </summary>
    static Objects Examinable(string name, string tagg, float x, float z)
    {
        GameObject o = Make(name, "Untagged", x, z);
        o.AddComponent<Collider>();
        Objects obj = o.AddComponent<Objects>();
        obj.interactable = true;
        obj.tagg = tagg;
        return obj;
    }

    static void Area(string areaname, float x, Vector3 size)
    {
        GameObject o = Make(areaname + " area", "Untagged", x, 0f);
        o.AddComponent<Collider>().size = size;
        o.AddComponent<areamanager>().areaname = areaname;
    }

    /// <summary>
    /// Carries out one typed command and returns what the player sees after it.
    /// </summary>
    public static string Command(string line)
    {
        // A blank line splits into no words, so FirstOrDefault gives null and the usage text comes
        // back.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0f;
        // A missing or unreadable number leaves seconds at 0, and Engine.Run then steps no frames,
        // so "left" on its own changes nothing.
        if (words.Length > 1)
            float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        switch (words.FirstOrDefault())
        {
            case "z":
                // Step clears keysDown at its end, so Z is down for exactly this one frame.
                Input.keysDown.Add(KeyCode.Z);
                Engine.Step();
                break;
            case "left":
            case "right":
                Hold("Horizontal", words[0] == "right" ? 1f : -1f, seconds);
                break;
            case "up":
            case "down":
                Hold("Vertical", words[0] == "up" ? 1f : -1f, seconds);
                break;
            case "wait":
                Engine.Run(seconds);
                break;
            case "look":
                // Only active objects are listed, and the status line is not added.
                return string.Join(Environment.NewLine, Engine.objects.Where(o => o.activeInHierarchy).Select(Describe));
            default:
                return "commands: z, left|right|up|down SECONDS, wait SECONDS, look";
        }
        return Status();
    }

    static void Hold(string axis, float value, float seconds)
    {
        // The axis goes back to 0 after the run, so movement stops between commands. For example,
        // "right 1" holds Horizontal at 1 for 50 frames.
        Input.axes[axis] = value;
        Engine.Run(seconds);
        Input.axes[axis] = 0f;
    }

    static string Status()
    {
        string head = string.Format(CultureInfo.InvariantCulture, "{0:F2}s {1}", Engine.time, Engine.scene);
        if (Engine.scene != "SampleScene")
            return head + " \"" + Engine.objects.Select(o => o.GetComponent<Text>()).First(t => t).text + "\"";
        // Find and Camera.main search only live objects, so this needs every named object that
        // SampleScene builds still to be there.
        GameObject player = GameObject.Find("Player");
        return string.Format(CultureInfo.InvariantCulture, "{0} | player {1} items [{2}] | dialogue \"{3}\" panel {4:F2} | fader {5:F2} | camera {6}",
            head, player.transform.position, string.Join(",", player.GetComponent<Player>().items), GameObject.Find("DialogueText").GetComponent<Text>().text,
            GameObject.Find("UIC").GetComponent<CanvasGroup>().alpha, GameObject.Find("Fader").GetComponent<CanvasGroup>().alpha, Camera.main.transform.position);
    }

    static string Describe(GameObject o)
    {
        string s = o.name + " [" + o.tag + "] at " + o.transform.position + " turned " + o.transform.rotation.eulerAngles;
        if (o.transform.parent != null)
            s += " under " + o.transform.parent.gameObject.name;
        // The stub keeps Transform out of the component list, so position and rotation come from
        // the lines above. MeshRenderer must be tested before Renderer, or a cube would show
        // "enabled" in place of its colour; a SpriteRenderer falls through to the Renderer case.
        foreach (Component c in o.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t:
                    s += " text \"" + t.text + "\"";
                    break;
                case CanvasGroup g:
                    s += " alpha " + g.alpha.ToString("F2");
                    break;
                case MeshRenderer m:
                    s += " colour " + m.material.color;
                    break;
                case Renderer r:
                    s += " enabled " + r.enabled;
                    break;
                case Animator a:
                    s += " playing " + a.state;
                    break;
            }
        }
        return s;
    }
}
