// Drives the example's scenes with its own typed commands, as the program runs them. The engine's
// state is static, so every test stays in this one class and they run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts with Program.Open, which removes the previous scene's objects before building
/// the new one. Engine.time keeps counting across tests, so the tests compare time differences
/// rather than absolute times.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Find skips inactive and destroyed objects, so a missing object makes this throw rather than
    /// return null.
    /// </summary>
    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Only what the scripts print to the console is captured; the status line each Command returns
    /// is thrown away.
    /// </summary>
    static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        foreach (string command in commands)
            Program.Command(command);
        Console.SetOut(console);
        return printed.ToString();
    }

    // Runs frames until the text shows the whole line, noting when each new text appeared.
    static List<(float time, string text)> Typing(Text text, string line)
    {
        List<(float time, string text)> seen = new List<(float time, string text)>();
        // The cap of 5000 frames, or 100 seconds of game time, ends the loop even if the line is
        // never reached. Only frames that changed the text are recorded.
        for (int i = 0; i < 5000 && text.text != line; i++)
        {
            string before = text.text;
            Engine.Step();
            if (text.text != before)
                seen.Add((Engine.time, text.text));
        }
        return seen;
    }

    static void AssertPausesOnlyAfterSentences(List<(float time, string text)> seen)
    {
        for (int i = 1; i < seen.Count; i++)
            Assert.Equal(".?!".Contains(seen[i - 1].text[^1]), seen[i].time - seen[i - 1].time > 0.5f);
    }

    [Fact]
    public void Menu_Z_loads_the_prologue()
    {
        Program.Open("menu");
        // A second with no key leaves the menu in place; the single frame of "z" then switches the
        // scene, because the load takes effect at the end of that same step.
        Program.Command("wait 1");
        Assert.Equal("menu", Engine.scene);
        Program.Command("z");
        Assert.Equal("prologue", Engine.scene);
    }

    [Fact]
    public void Prologue_is_typed_letter_by_letter_with_pauses_then_SampleScene_loads_3s_later()
    {
        Program.Open("prologue");
        string line = Get<mollyprologue>("Prologue").s;
        List<(float time, string text)> seen = Typing(Get<Text>("Prologue"), line);
        // The loop shows all but the last letter, and the whole line follows in the same frame.
        Assert.Equal(Enumerable.Range(1, line.Length - 2).Select(n => line.Substring(0, n)).Append(line), seen.Select(s => s.text));
        AssertPausesOnlyAfterSentences(seen);
        // The test expects the load 3 s after the line is complete: 145 frames is still too early,
        // and 10 more frames are enough.
        Program.Command("wait 2.9");
        Assert.Equal("prologue", Engine.scene);
        Program.Command("wait 0.2");
        Assert.Equal("SampleScene", Engine.scene);
    }

    [Fact]
    public void Ground_builds_12_by_6_green_cubes_under_the_hook_and_rebuilds_on_createground()
    {
        Program.Open("SampleScene");
        // Five frames let the ground script's Start build the tiles; 72 is the 12 × 6 grid from
        // the test's name.
        Program.Command("wait 0.1");
        Transform hook = GameObject.FindGameObjectWithTag("groundhook").transform;
        GameObject[] tiles = Engine.objects.Where(o => o.tag == "ground").ToArray();
        Assert.Equal(72, tiles.Length);
        Assert.All(tiles, t => Assert.Equal(hook, t.transform.parent));
        Assert.All(tiles, t => Assert.Equal(Color.green, t.GetComponent<MeshRenderer>().material.color));
        Assert.Equal(new Vector3(-5f, -1.1f, -2f), GameObject.Find("11 5 groundblock").transform.position);

        ground g = hook.GetComponent<ground>();
        g.mapsize = new Vector2(2f, 3f);
        g.createground = true;
        Program.Command("wait 0.1");
        Assert.Equal(6, Engine.objects.Count(o => o.tag == "ground"));
        // The implicit bool of Object is false for destroyed objects, so this checks that every
        // old tile was removed when the ground was rebuilt.
        Assert.DoesNotContain(tiles, t => t);
    }

    [Fact]
    public void Scene_opens_with_a_fade_in_and_CallFade_true_covers_it_again()
    {
        Program.Open("SampleScene");
        CanvasGroup cover = Get<CanvasGroup>("Fader");
        Program.Command("wait 0.1");
        Assert.InRange(cover.alpha, 0.1f, 0.99f);
        Program.Command("wait 1");
        Assert.Equal(0f, cover.alpha);
        Get<Fade>("Fader").CallFade(true);
        Program.Command("wait 1");
        Assert.Equal(1f, cover.alpha);
    }

    [Fact]
    public void DAI_adds_the_item_and_removes_only_the_Objects_component()
    {
        Program.Open("SampleScene");
        Program.Command("wait 0.1");
        Objects closet = Get<Objects>("Closet");
        closet.destroyedafterinteract = true;
        closet.DAI();
        // Destroy takes effect only at the end of a frame, so the checks wait. The Closet itself
        // stays findable; only its Objects component is gone.
        Program.Command("wait 0.1");
        Assert.Equal(new[] { 7 }, Get<Player>("Player").items);
        Assert.Null(Get<Objects>("Closet"));
    }

    [Fact]
    public void Arrows_move_turn_and_tilt_the_player_and_play_walk_then_idle()
    {
        Program.Open("SampleScene");
        Transform player = GameObject.Find("Player").transform;
        Transform model = GameObject.FindGameObjectWithTag("playermodel").transform;
        Animator anim = GameObject.FindGameObjectWithTag("playeranim").GetComponent<Animator>();
        // The asserts pin the speed at 2 units per second: one second to the right and one up end
        // at x = 2 and z = 2. The model faces y = 90 while moving right, and (15, 0, 0) after
        // moving up.
        Program.Command("right 1");
        Assert.Equal("walk", anim.state);
        Assert.Equal(90.0, model.rotation.eulerAngles.y, 3);
        Program.Command("up 1");
        Assert.Equal(new Vector3(15f, 0f, 0f), model.rotation.eulerAngles);
        Program.Command("wait 0.1");
        Assert.Equal("idle", anim.state);
        Assert.Equal(2.0, player.position.x, 3);
        Assert.Equal(2.0, player.position.z, 3);
    }

    [Fact]
    public void Examining_types_the_line_into_the_panel_which_closes_a_second_later()
    {
        Program.Open("SampleScene");
        Text text = Get<Text>("DialogueText");
        CanvasGroup panel = Get<CanvasGroup>("UIC");
        // At 2 units per second, 1.5 s brings the player to x = 3, onto the Bed's box.
        Program.Command("right 1.5");
        Program.Command("z");
        Program.Command("wait 0.9");
        Assert.True(panel.alpha > 0.9f);
        Assert.Equal("I", Typing(text, "I can't sleep.")[0].text);
        // The line stays whole for a while after typing, and 0.6 s later the text is cleared, the
        // panel is hidden and the dialogue is marked closed.
        Program.Command("wait 0.9");
        Assert.Equal("I can't sleep.", text.text);
        Program.Command("wait 0.6");
        Assert.Equal("", text.text);
        Assert.Equal(0f, panel.alpha);
        Assert.False(Get<Interact>("ScriptBlock").open);
    }

    [Fact]
    public void After_Nothing_to_do_Z_at_the_bed_still_types_its_line()
    {
        Program.Open("SampleScene");
        // Walking left to x = -3 reaches the Box, whose empty tagg prints the message. Moving
        // right 3 s then returns to the Bed.
        Assert.Equal("Nothing to do" + Environment.NewLine, Printed("left 1.5", "z"));
        Program.Command("right 3");
        Program.Command("z");
        Program.Command("wait 2");
        Assert.Equal("I can't sleep.", Get<Text>("DialogueText").text);
    }

    [Fact]
    public void Z_at_an_item_picks_it_up_and_removes_it()
    {
        Program.Open("SampleScene");
        // Walking left for 3 s reaches the Closet at x = -6. The single Z frame both picks the
        // item up and destroys the object by the end of that frame.
        Program.Command("left 3");
        Program.Command("z");
        Assert.Equal(new[] { 7 }, Get<Player>("Player").items);
        Assert.Null(GameObject.Find("Closet"));
    }

    [Fact]
    public void Z_at_a_door_fades_out_moves_the_player_and_fades_in()
    {
        Program.Open("SampleScene");
        CanvasGroup cover = Get<CanvasGroup>("Fader");
        Transform player = GameObject.Find("Player").transform;
        Program.Command("up 1.5");
        Program.Command("z");
        // After 0.9 s the screen is fully covered but the player is still at the door; the move
        // happens within the next 0.2 s.
        Program.Command("wait 0.9");
        Assert.Equal(1f, cover.alpha);
        Assert.Equal(3.0, player.position.z, 3);
        Program.Command("wait 0.2");
        Assert.Equal(GameObject.Find("DoorExit").transform.position, player.position);
        Program.Command("wait 1");
        Assert.Equal(0f, cover.alpha);

        // Walking out of the door's trigger during the wait still moves the player.
        player.position = new Vector3(0f, 0f, 0f);
        Program.Command("up 1.5");
        Program.Command("z");
        // Walking down for 0.6 s takes the player to z = 1.8, outside the door's box (overlap
        // needs |dz| < 1), before the move comes due.
        Program.Command("down 0.6");
        Program.Command("wait 0.6");
        Assert.Equal(GameObject.Find("DoorExit").transform.position, player.position);
    }

    [Fact]
    public void Walking_into_a_Teleport_fades_out_moves_the_player_and_fades_in()
    {
        Program.Open("SampleScene");
        CanvasGroup cover = Get<CanvasGroup>("Fader");
        Transform player = GameObject.Find("Player").transform;
        player.position = GameObject.Find("DoorExit").transform.position;
        // From (29.5, 0, 0), 1.5 s down reaches the Teleporter at z = -3, and the fade is already
        // complete on arrival.
        Program.Command("down 1.5");
        Assert.Equal(1f, cover.alpha);
        Program.Command("wait 0.5");
        Assert.Equal(GameObject.Find("TeleportLanding").transform.position, player.position);
        Program.Command("wait 1");
        Assert.Equal(0f, cover.alpha);
    }

    [Fact]
    public void A_trap_shows_its_sprite_then_becomes_a_Teleportblock_that_sends_the_player_away()
    {
        Program.Open("SampleScene");
        SpriteRenderer sprite = Get<SpriteRenderer>("TrapSprite");
        // After 1.2 s down, the player is at z = -2.4, 0.6 from the Trap, which is close enough to
        // overlap. The Teleportblock clone appears only after the further wait.
        Program.Command("down 1.2");
        Assert.True(sprite.enabled);
        Assert.Null(GameObject.Find("Teleportblock(Clone)"));
        Program.Command("wait 0.5");
        Assert.Null(GameObject.Find("Trap"));
        Assert.Equal(new Vector3(0f, 0f, -3f), GameObject.Find("Teleportblock(Clone)").transform.position);
        Program.Command("wait 1");
        Assert.Equal(GameObject.Find("TrapLanding").transform.position, GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void The_random_area_makes_the_camera_follow_and_the_molly_area_fixes_it()
    {
        Program.Open("SampleScene");
        Transform cam = Camera.main.transform;
        Transform player = GameObject.Find("Player").transform;
        // One second right, to x = 2, stays inside the random area, where the camera is parented
        // to the player at an offset of (0, 5, -6.4).
        Program.Command("right 1");
        Assert.Equal(player, cam.parent);
        Assert.Equal(player.position + new Vector3(0f, 5f, -6.4f), cam.position);
        // Setting the position directly sends no trigger messages until the next frame, when the
        // random area's exit and the molly area's enter are sent. The camera then comes loose and
        // is fixed at the asserted place and angle.
        player.position = GameObject.Find("DoorExit").transform.position;
        Program.Command("down 0.5");
        Assert.Null(cam.parent);
        Assert.Equal(new Vector3(29.5f, 2.45f, -6.2f), cam.position);
        Assert.Equal(new Vector3(25f, 0f, 0f), cam.rotation.eulerAngles);
    }

    [Fact]
    public void Dialogue_pauses_after_each_sentence()
    {
        Program.Open("SampleScene");
        // Three seconds right reaches the Painting at x = 6, whose line has two sentences.
        Program.Command("right 3");
        Program.Command("z");
        AssertPausesOnlyAfterSentences(Typing(Get<Text>("DialogueText"), "Picture of me and Wallbert after our dad didn't take us to the zoo. Good times."));
    }

    [Fact]
    public void An_empty_line_opens_the_panel_and_closes_it_with_no_text()
    {
        Program.Open("SampleScene");
        // Setting the Box's tagg to "daddy" gives it an empty line, and the asserts expect the
        // panel to open and close with no text.
        Get<Objects>("Box").tagg = "daddy";
        Interact interact = Get<Interact>("ScriptBlock");
        CanvasGroup panel = Get<CanvasGroup>("UIC");
        Program.Command("left 1.5");
        Program.Command("z");
        Program.Command("wait 1.5");
        Assert.True(panel.alpha > 0.9f && interact.open);
        Assert.Equal("", Get<Text>("DialogueText").text);
        Program.Command("wait 1");
        Assert.False(panel.alpha > 0f || interact.open);
    }

    [Fact]
    public void Z_is_blocked_while_a_dialogue_is_open()
    {
        Program.Open("SampleScene");
        Program.Command("right 1.5");
        // A second Z while the Bed's dialogue is open must print nothing and leave the line
        // unchanged.
        Assert.Equal("", Printed("z", "wait 0.5", "z", "wait 2"));
        Assert.Equal("I can't sleep.", Get<Text>("DialogueText").text);
    }

    [Fact]
    public void Z_does_nothing_outside_an_interactable_objects_trigger()
    {
        Program.Open("SampleScene");
        // At the origin the player overlaps only the random area, which is not an examinable, so Z
        // prints nothing and opens nothing.
        Assert.Equal("", Printed("wait 0.5", "z", "wait 1.5"));
        Assert.Equal(0f, Get<CanvasGroup>("UIC").alpha);
        Assert.False(Get<Interact>("ScriptBlock").open);
    }
}
