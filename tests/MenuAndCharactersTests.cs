/*
 * Covers the menu (scene 1), the map strip (scene 2) and character selection (scene 3). Load
 * resets Engine, registers the scenes and loads one directly, without the Host boot that the other
 * test classes use. Each test runs one frame before its first input. The checks read section
 * visibility, printed OpenURL lines, positions, GameData and renderer colours.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuAndCharactersTests
{
    /// <summary>
    /// Each entry also names its button with Button appended, and the theory data indexes this
    /// array.
    /// </summary>
    static readonly string[] Sections = { "Unboxing", "Options", "Credits", "CharSelection" };

    static void Load(int scene)
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadLevel(scene);
    }

    static GameObject Any(string name) { return Engine.FindAny(name); }

    static void Click(string name) { Host.Run("click " + name); }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void MenuButtonShowsItsSectionOnly(int shown)
    {
        Load(1);
        Host.Frames(1);
        Click(Sections[shown] + "Button");
        for (int i = 0; i < Sections.Length; i++)
            Assert.Equal(i == shown, Any(Sections[i]).activeSelf);
    }

    [Fact]
    public void GameSectionHidesEverySection()
    {
        Load(1);
        Host.Frames(1);
        Click("OptionsButton");
        // Pointing CreditsButton at the Game section shows that it hides all four sections,
        // including Options, which was just opened.
        GameObject.Find("CreditsButton").GetComponent<ChangeMenu>().section = ChangeMenu.Section.Game;
        Click("CreditsButton");
        Assert.All(Sections, s => Assert.False(Any(s).activeSelf));
    }

    [Theory]
    [InlineData("Facebook", "https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fexample.com%2Fgame%3Ffrom%3Dmenu%26lang%3Dall")]
    [InlineData("Twitter", "https://twitter.com/home?status=https%3A%2F%2Fexample.com%2Fgame%3Ffrom%3Dmenu%26lang%3Dall")]
    [InlineData("Plus", "https://plus.google.com/share?url=https%3A%2F%2Fexample.com%2Fgame%3Ffrom%3Dmenu%26lang%3Dall")]
    [InlineData("Web", "https://example.com/game?from=menu&lang=all")]
    public void ShareButtonOpensItsEscapedAddress(string button, string url)
    {
        Load(1);
        Host.Frames(1);
        TextWriter old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Click(button); }
        finally { Console.SetOut(old); }
        // The output is split into trimmed, non-empty lines, and exactly one OpenURL line must
        // appear. The share buttons percent-escape the page address as a query value, while Web
        // opens it raw.
        Assert.Equal(new[] { "OpenURL: " + url }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
    }

    [Fact]
    public void MapStripFollowsThePointersSideWithinItsLimits()
    {
        Load(2);
        Host.Frames(1);
        Transform maps = Any("Maps").transform;
        Host.Run("press 400 50");
        Host.Run("move 300 50");
        float x = maps.position.x;
        // A leftward drag moves the strip left at once. Further drags move it one way only and
        // stop at the two limits checked here, and releasing loads no map.
        Assert.True(x < -3.981608f);
        for (int i = 0; i < 100; i++)
        {
            Host.Run("move 200 50");
            Assert.True(maps.position.x <= x && maps.position.x >= -34.02204f);
            x = maps.position.x;
        }
        Assert.Equal(-34.02204f, x, 4);
        for (int i = 0; i < 100; i++)
        {
            Host.Run("move 600 50");
            Assert.True(maps.position.x >= x && maps.position.x <= -3.981608f);
            x = maps.position.x;
        }
        Assert.Equal(-3.981608f, x, 4);
        Host.Run("release");
        Assert.Equal(2, Engine.loadedLevel);
    }

    [Theory]
    [InlineData(0, 4)]
    [InlineData(0.3f, 2)]
    public void MapIconLoadsOnAQuickClickOnly(float hold, int scene)
    {
        Load(2);
        Host.Frames(1);
        Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find("Map1").transform.position);
        Input.leftButtonHeld = true;
        Host.Frames(1);
        Host.Wait(hold);
        // A release right after the press loads the board, but a 0.3 s hold leaves scene 2 loaded.
        Host.Run("release");
        Assert.Equal(scene, Engine.loadedLevel);
    }

    static Sprite Slot(int n) { return Any("noChar_" + n).GetComponent<SpriteRenderer>().sprite; }

    [Fact]
    public void SelectingFillsSlotsAndOnlyTheLastComesOff()
    {
        Load(3);
        Host.Frames(1);
        Click("char_3");
        Click("char_7");
        Click("char_1");
        Assert.Equal(new[] { "char_3", "char_7", "char_1", "noChar" }, Enumerable.Range(1, 4).Select(n => Slot(n).name));
        Assert.Equal(new[] { 3, 7, 1, -1 }, GameData.playerIds.Take(4));
        // Clicking characters that are already chosen but not last changes nothing. Clicking the
        // last one removes it, and Undo removes the last remaining entry after that.
        Click("char_3");
        Click("char_7");
        Assert.Equal(3, GameData.players);
        Assert.Equal("char_7", Slot(2).name);
        Click("char_1");
        Assert.Equal("noChar", Slot(3).name);
        Click("Undo");
        Assert.Equal(1, GameData.players);
        Assert.Equal("noChar", Slot(2).name);
        Assert.Equal("char_3", Slot(1).name);
    }

    [Fact]
    public void OkActivatesAndLoadsTheBoardFromTwoPlayersOnly()
    {
        Load(3);
        Host.Frames(1);
        Material state = Any("OK").GetComponent<Renderer>().materials[1];
        Click("char_2");
        // With one player OK stays grey and does nothing. A second player makes it white, and the
        // board loads between 0.5 and 1.2 s after OK.
        Assert.Equal(Color.gray, state.color);
        Click("OK");
        Host.Wait(1.5f);
        Assert.Equal(3, Engine.loadedLevel);
        Click("char_5");
        Assert.Equal(Color.white, state.color);
        Click("Undo");
        Assert.Equal(Color.gray, state.color);
        Click("char_9");
        Assert.Equal(Color.white, state.color);
        Click("OK");
        Host.Wait(0.5f);
        Assert.Equal(3, Engine.loadedLevel);
        Host.Wait(0.7f);
        Assert.Equal(4, Engine.loadedLevel);
    }

    [Fact]
    public void ReorderKeepsTheCyclicOrder()
    {
        Load(3);
        Host.Frames(1);
        int[] chosen = { 4, 11, 0, 6 };
        foreach (int id in chosen) Click("char_" + id);
        UnityEngine.Random.seed = 2;
        Click("OK");
        int k = Array.IndexOf(GameData.playerIds, chosen[0]);
        Assert.InRange(k, 1, 3);
        // OK rotates the list while keeping its cyclic order. For example, k = 2 gives {0, 6, 4,
        // 11}, with -1 in every later slot.
        for (int i = 0; i < 4; i++) Assert.Equal(chosen[i], GameData.playerIds[(i + k) % 4]);
        Assert.All(GameData.playerIds.Skip(4), id => Assert.Equal(-1, id));
    }

    [Fact]
    public void DiceShowOnlyOverEightPlayers()
    {
        Load(3);
        Host.Frames(1);
        Renderer dice = Any("x2dice").GetComponent<Renderer>();
        for (int i = 0; i < 8; i++) Click("char_" + i);
        Assert.False(dice.enabled);
        Click("char_8");
        // The x2 dice show only once a ninth player is chosen, and Undo hides them again.
        Assert.True(dice.enabled);
        Click("Undo");
        Assert.False(dice.enabled);
    }

    [Fact]
    public void OnlyTheLastChosenCharacterDances()
    {
        Load(3);
        Host.Frames(1);
        Transform first = Any("char_3").transform, last = Any("char_7").transform;
        Click("char_3");
        Host.Frames(3);
        Assert.NotEqual(Vector3.one, first.localScale);
        Click("char_7");
        // Once char_7 is chosen, char_3 stays at unit scale on every frame. char_7 takes more than
        // five distinct sizes in ten frames and goes above 1.05.
        var scales = Enumerable.Range(0, 10).Select(_ => { Host.Frames(1); Assert.Equal(Vector3.one, first.localScale); return last.localScale.x; }).ToList();
        Assert.True(scales.Distinct().Count() > 5);
        Assert.Contains(scales, s => s > 1.05f);
    }

    [Fact]
    public void CamRescalerFixesAspectAndKeepsScreenAwake()
    {
        Load(1);
        Camera.main.aspect = 1;
        Screen.sleepTimeout = 0;
        Host.Frames(1);
        Assert.Equal(5f / 3f, Camera.main.aspect);
        // The aspect ratio is forced to 5:3 and the sleep timeout to -1, Unity's value for never
        // sleeping.
        Assert.Equal(-1, Screen.sleepTimeout);
    }

    [Fact]
    public void MagicCameraDriftsButStaysNearItsStart()
    {
        Load(1);
        UnityEngine.Random.seed = 7;
        Transform cam = Camera.main.transform;
        Quaternion start = cam.rotation;
        float most = 0;
        for (int i = 0; i < 300; i++)
        {
            Host.Frames(1);
            Quaternion q = cam.rotation;
            most = Math.Max(most, new[] { q.x - start.x, q.y - start.y, q.z - start.z }.Max(Math.Abs));
        }
        // Over 300 frames with seed 7, the largest change in any rotation component stays between
        // 1e-4 and 0.15.
        Assert.InRange(most, 1e-4f, 0.15f);
    }
}
