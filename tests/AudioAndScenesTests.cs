/*
 * Drives the audio singletons and the scene changes through a simulated engine: each test restarts
 * Host, fixes the random seed, loads a scene by build index, then steps simulated time with
 * Host.Wait or Host.Frames. Input and messages go in as text commands through Host.Run. The checks
 * read AudioSource state, the singletons' indexers, PlayerPrefs and Engine.loadedLevel. The
 * helpers build short clips, collect a component's sources, read the fader alpha, press on an
 * object's screen position and spawn an AudioMusicManager.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AudioAndScenesTests
{
    /// <summary>
    /// 44100 mono samples at 44100 Hz make a one-second clip, which is why the tests wait about 1.1
    /// s for an effect to end on its own.
    /// </summary>
    static AudioClip Clip(string n) { return AudioClip.Create(n, 44100, 1, 44100, false); }
    static AudioSource[] Src(Component c) { return c.GetComponents<AudioSource>(); }
    static float Fade() { return GameObject.Find("Fader").renderer.material.color.a; }
    /// <summary>
    /// Host is restarted before the seed is set, so every test loads its scene from the same random
    /// state.
    /// </summary>
    static void Scene(int n) { Host.Start(); Random.seed = 1; Engine.LoadLevel(n); }
    static void Press(string n)
    {
        // The object's world position is turned into screen pixels. Invariant formatting keeps the
        // decimal point a dot whatever the current culture is, so the press command parses.
        var p = Camera.main.WorldToScreenPoint(GameObject.Find(n).transform.position);
        Host.Run(System.FormattableString.Invariant($"press {p.x} {p.y}"));
    }

    static void Tap() { Host.Run("press 10 10"); Host.Run("release"); }

    /// <summary>
    /// Sets the clips and volumes before running one frame, so the new manager acts on them before
    /// the caller's assertions.
    /// </summary>
    static void Manager(AudioClip[] c, float[] v)
    {
        var m = new GameObject("M").AddComponent<AudioMusicManager>();
        m.audioClips = c;
        m.volumes = v;
        Host.Frames(1);
    }

    /// <summary>
    /// Two players with ids 3 and 7 and the Spanish suffix are set before scene 4, the board, is
    /// loaded.
    /// </summary>
    static void Board()
    {
        Host.Start();
        Random.seed = 1;
        GameData.players = 2;
        GameData.playerIds = new[] { 3, 7 };
        PlayerPrefs.SetString("LangSuffix", "es");
        Engine.LoadLevel(4);
    }

    /// <summary>
    /// One effect per free source: the first call takes source 0 and three more fill the rest. The
    /// call with b finds none free and is dropped, so every source still holds a at volume 0.5.
    /// </summary>
    [Fact]
    public void EffectsTakeAFreeChannelAreDroppedWhenAllAreBusyAndStopByThemselves()
    {
        Scene(5);
        var fx = AudioFxSingleton.Instance;
        var s = Src(fx);
        AudioClip a = Clip("a"), b = Clip("b");
        fx.SetEffect(a, 0.5f);
        Assert.True(s[0].isPlaying);
        Assert.False(s[1].isPlaying);
        for (int i = 0; i < 3; i++) fx.SetEffect(a, 0.5f);
        fx.SetEffect(b);
        Assert.All(s, x => { Assert.True(x.isPlaying); Assert.Same(a, x.clip); Assert.Equal(0.5f, x.volume); });
        // Index 4 is past the last channel and throws.
        Assert.Throws<UnityException>(() => fx.SetClip(4, b));
        // After 1.1 s every one-second clip has stopped by itself.
        Host.Wait(1.1f);
        Assert.All(s, x => Assert.False(x.isPlaying));
    }

    [Fact]
    public void ALaterFxCopyDestroysItselfAndPushesItsIsSoundOntoTheSurvivor()
    {
        Scene(5);
        var fx = AudioFxSingleton.Instance;
        Engine.LoadLevel(2);
        // Loading another scene keeps the same instance.
        Assert.Same(fx, AudioFxSingleton.Instance);
        var p = Engine.Prefab("FxCopy");
        p.AddComponent<AudioSource>();
        p.AddComponent<AudioFxSingleton>().isSound = false;
        // Unity's bool conversion is false for a destroyed object, so this shows the copy removed
        // itself while it was being instantiated.
        Assert.False((GameObject)Object.Instantiate(p));
        // The copy's isSound false has passed to the survivor: its sources are disabled and a
        // later effect does not play.
        Assert.All(Src(fx), x => Assert.False(x.enabled));
        fx.SetEffect(Clip("a"));
        Assert.False(Src(fx)[0].isPlaying);
    }

    [Fact]
    public void LoopFxFadesInLoopsPausesResumesAndFadesOutOnStop()
    {
        Scene(5);
        var lf = AudioLoopFxSingleton.Instance;
        var s = Src(lf)[0];
        var a = Clip("a");
        lf.SetClip(0, a, 0.5f);
        Host.Wait(0.2f);
        // The fade-in runs toward the 0.5 target. At 0.2 s it sits between 0.1 and 0.3, and it
        // holds exactly 0.5 by 1.7 s.
        Assert.InRange(s.volume, 0.1f, 0.3f);
        Host.Wait(1.5f);
        Assert.Equal(0.5f, s.volume);
        Assert.True(s.isPlaying);
        lf.PauseChannel(0);
        // The pause shows only after a frame, while the resume below takes effect at once.
        Host.Frames(1);
        Assert.False(s.isPlaying);
        lf.ResumeChannel(0);
        Assert.True(s.isPlaying);
        Assert.Same(a, lf[0]);
        lf.SetVolume(0, 0.3f);
        Assert.Equal(0.3f, s.volume);
        lf.StopChannel(0);
        Host.Wait(0.2f);
        Assert.True(s.isPlaying);
        // The stop fades out: at 0.2 s the clip still plays at 0.05–0.2, and by 0.5 s it has
        // stopped and the channel is cleared.
        Assert.InRange(s.volume, 0.05f, 0.2f);
        Host.Wait(0.3f);
        Assert.False(s.isPlaying);
        Assert.Null(lf[0]);
    }

    // A stop during a fade-in fades down from the volume reached; a clip set during that fade-out plays on.
    [Fact]
    public void LoopFxStopDuringFadeInAndClipDuringFadeOut()
    {
        Scene(5);
        var lf = AudioLoopFxSingleton.Instance;
        var s = Src(lf)[0];
        var b = Clip("b");
        lf.SetClip(0, Clip("a"), 1);
        Host.Wait(0.3f);
        float v = s.volume;
        lf.StopChannel(0);
        Host.Frames(2);
        // Two frames into the fade-out the volume is already below the level the fade-in had
        // reached, so the fade starts there and not from the full target of 1.
        Assert.True(s.volume < v);
        Host.Wait(0.1f);
        lf.SetClip(0, b, 0.6f);
        Host.Wait(1.5f);
        Assert.True(s.isPlaying);
        Assert.Same(b, lf[0]);
        Assert.Equal(0.6f, s.volume);
    }

    [Fact]
    public void MusicFadesInStopsFromWhereItWasKeepsANewClipAndFadesOut()
    {
        Scene(5);
        var m = AudioMusicSingleton.Instance;
        var s = Src(m)[1];
        var b = Clip("b");
        m.SetClip(1, Clip("a"), 0.8f);
        Host.Wait(0.3f);
        float v = s.volume;
        // At 0.3 s the music is a quarter to a half of the 0.8 target.
        Assert.InRange(v, 0.2f, 0.4f);
        m.StopChannel(1);
        Host.Frames(2);
        Assert.True(s.volume < v);
        Host.Wait(0.1f);
        m.SetClip(1, b, 0.8f);
        Host.Wait(1.5f);
        Assert.True(s.isPlaying);
        Assert.Same(b, m[1]);
        Assert.Equal(0.8f, s.volume);
        m.StopChannel(1);
        // The music fade-out ends within 1 s and then clears channel 1.
        Host.Wait(1);
        Assert.False(s.isPlaying);
        Assert.Null(m[1]);
    }

    [Fact]
    public void SceneMusicGoesOnFromTheMenuIntoTheBoardAndRestartsWithAnotherClip()
    {
        Scene(1);
        Host.Wait(1.2f);
        var m = AudioMusicSingleton.Instance;
        var s = Src(m)[0];
        var clip = m[0];
        Assert.True(s.isPlaying);
        Assert.Equal(1f, s.volume);
        PlayerPrefs.SetString("LangSuffix", "es");
        // Each click gets 1.2 s so the scene change it starts is complete before the next click.
        foreach (var name in new[] { "Play", "char_3", "char_7", "OK" }) { Host.Run("click " + name); Host.Wait(1.2f); }
        Assert.Equal(4, Engine.loadedLevel);
        Assert.True(s.isPlaying);
        Assert.Same(clip, m[0]);
        Assert.Equal(1f, s.volume);
        // After FadeOutAll and a reload of the menu, the same clip plays again. A new manager with
        // a different clip replaces channel 0 at once and starts it below 0.1.
        Host.Run("send Music FadeOutAll");
        Engine.LoadLevel(1);
        Host.Wait(1.5f);
        Assert.True(s.isPlaying);
        Assert.Same(clip, m[0]);
        Manager(new[] { Clip("other") }, new[] { 1f });
        Assert.True(s.volume < 0.1f);
        Assert.Equal("other", m[0].name);
    }

    [Fact]
    public void SceneMusicFadesOutExtraChannelsAndLoopFxAndRejectsMismatchedVolumes()
    {
        Scene(5);
        var m = AudioMusicSingleton.Instance;
        m.SetClip(1, Clip("x"), 1);
        AudioLoopFxSingleton.Instance.SetClip(0, Clip("y"), 1);
        Host.Wait(1.2f);
        Engine.LoadLevel(1);
        Host.Wait(1.2f);
        Assert.True(Src(m)[0].isPlaying);
        Assert.False(Src(m)[1].isPlaying);
        Assert.Null(m[1]);
        Assert.False(Src(AudioLoopFxSingleton.Instance)[0].isPlaying);
        // Console output is captured so the error line the host prints can be read. finally
        // restores the writer even if Manager throws.
        var old = System.Console.Out;
        var o = new StringWriter();
        System.Console.SetOut(o);
        try { Manager(new[] { Clip("z") }, new[] { 1f, 1f }); }
        finally { System.Console.SetOut(old); }
        // A volume count that differs from the clip count is reported and not thrown out of
        // Manager, and channel 0 keeps the menu's clip.
        Assert.Contains("ERROR: UnityEngine.UnityException: Set same volumes as audioclips", o.ToString());
        Assert.Equal("music", m[0].name);
    }

    [Fact]
    public void MusicAndEffectSwitchesPauseAndResume()
    {
        Scene(1);
        Host.Wait(1.2f);
        var m = AudioMusicSingleton.Instance;
        var fx = AudioFxSingleton.Instance;
        var l = Src(AudioLoopFxSingleton.Instance)[0];
        var a = Clip("a");
        AudioLoopFxSingleton.Instance.SetClip(0, a, 1);
        Host.Run("send Music PauseMusic");
        Assert.False(Src(m)[0].isPlaying);
        Assert.NotNull(m[0]);
        // While the music is paused, a clip set on channel 1 is ignored.
        m.SetClip(1, a);
        Assert.Null(m[1]);
        Host.Run("send Music ResumeMusic");
        Assert.True(Src(m)[0].isPlaying);
        Host.Run("send Music PauseFx");
        Assert.False(l.isPlaying);
        // While effects are paused, one-shot effects do not start either.
        fx.SetEffect(a);
        Assert.False(Src(fx)[0].isPlaying);
        Host.Run("send Music ResumeFx");
        Assert.True(l.isPlaying);
        fx.SetEffect(a);
        Assert.True(Src(fx)[0].isPlaying);
    }

    [Fact]
    public void ALanguageClickSetsItsSuffixOnlyOnceAndLoadsTheMenu()
    {
        Scene(5);
        Host.Run("click en");
        // The clicked language button grows to 1.1 and a fade begins at once.
        Assert.Equal(1.1f, GameObject.Find("en").transform.localScale.x);
        Assert.True(Fade() > 0);
        Host.Run("click es");
        // The second click changes neither the stored suffix nor the scale of its own button.
        Assert.Equal("en", PlayerPrefs.GetString("LangSuffix"));
        Assert.Equal(1f, GameObject.Find("es").transform.localScale.x);
        Host.Wait(1);
        Assert.Equal(1, Engine.loadedLevel);
        var menu = GameObject.Find("Menu");
        Host.Wait(1.5f);
        Assert.True(menu);
    }

    [Fact]
    public void PlayGreysItselfAndASecondClickDoesNotRestartTheFade()
    {
        Scene(1);
        Host.Run("click Play");
        Assert.Equal(Color.gray, GameObject.Find("Play").renderer.material.color);
        Host.Wait(0.5f);
        float a = Fade();
        Host.Run("click Play");
        // The alpha keeps rising past the value it had 0.5 s in, so the second click does not
        // restart the fade. Characters load 1 s after the first click.
        Assert.True(Fade() > a);
        Host.Wait(0.5f);
        Assert.Equal(3, Engine.loadedLevel);
    }

    [Fact]
    public void StartLoadsCharactersOnlyWhileThePressIsOnIt()
    {
        Scene(1);
        Press("OptionsButton");
        Host.Wait(1.5f);
        Host.Run("release");
        Assert.Equal(1, Engine.loadedLevel);
        // With time scale zero the Start press still loads scene 3 within 1.2 s, whereas holding
        // Options for 1.5 s loads nothing.
        Time.timeScale = 0;
        Press("Start");
        Host.Wait(1.2f);
        Assert.Equal(3, Engine.loadedLevel);
    }

    [Fact]
    public void WaitScreenIgnoresClicksForTwoSecondsThenLoadsCharacters()
    {
        Host.Start();
        PlayerPrefs.SetInt("GameRunning", 1);
        Engine.LoadLevel(2);
        Host.Wait(1.5f);
        Tap();
        Host.Wait(1.5f);
        // The tap at 1.5 s is ignored and GameRunning is already cleared. A tap after the first
        // two seconds loads scene 3 within 1.1 s.
        Assert.Equal(2, Engine.loadedLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("GameRunning"));
        Tap();
        Host.Wait(1.1f);
        Assert.Equal(3, Engine.loadedLevel);
    }

    [Fact]
    public void BoardCloseIconClearsTheRunningGameAndGoesBackToCharacters()
    {
        Board();
        Host.Wait(13);
        Assert.Equal(1, PlayerPrefs.GetInt("GameRunning"));
        Host.Run("click iconoCerrar");
        Assert.Equal(0, PlayerPrefs.GetInt("GameRunning"));
        Host.Wait(1.1f);
        Assert.Equal(3, Engine.loadedLevel);
    }

    [Fact]
    public void NewGameDestroysTheDataMoverKeptFromTheBoard()
    {
        Board();
        Host.Frames(2);
        var d = DataMover.dataMover;
        Engine.LoadLevel(2);
        // Right after LoadLevel the mover kept from the board still tests true. Only after one
        // frame does it count as destroyed.
        Assert.True(d);
        Host.Frames(1);
        Assert.False(d);
    }
}
