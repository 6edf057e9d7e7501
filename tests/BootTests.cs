/*
 * Checks that the logo scene picks its next scene from LANG: the es, eu and en locales store that
 * suffix and open the menu, scene 1, while C opens scene 5 with an empty suffix. At 2.5 s the logo
 * is still up and fading, and by 3.5 s the switch is done. Parallel test runs are turned off for
 * the assembly because all tests share the static Host, Engine and PlayerPrefs.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    [Theory]
    [InlineData("es_ES.UTF-8", 1, "es")]
    [InlineData("eu_ES.UTF-8", 1, "eu")]
    [InlineData("en_US.UTF-8", 1, "en")]
    [InlineData("C.UTF-8", 5, "")]
    public void LogoMovesOnByItselfToTheSceneItsLanguageImplies(string lang, int scene, string suffix)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Host.Start();
        Host.Wait(2.5f);
        Assert.Equal(0, Engine.loadedLevel);
        Assert.True(GameObject.Find("Fader").renderer.material.color.a > 0);
        Host.Wait(1);
        Assert.Equal(scene, Engine.loadedLevel);
        Assert.Equal(suffix, PlayerPrefs.GetString("LangSuffix"));
    }
}
