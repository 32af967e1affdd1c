/*
 * Drives the Kiosk scene with Game commands and Host's simulated time. It checks which clip the
 * VideoPlayer on Ecran plays, whether the clip loops, which buttons are active, and when the idle
 * wait falls back to the first slide. The constructor gives each test a fresh scene: it sets up
 * the game, loads Kiosk and runs one frame. Most timing checks run just short of an expected
 * moment, assert, then run just past it and assert again.
 */
using UnityEngine;
using UnityEngine.Video;
using Xunit;
using ZALRINOR;

// The scene Kiosk (ZALRINOR's MainScript and its Slide assets) played as the example builds it,
// then the rules its jobs rest on.
public class KioskTests
{
    public KioskTests()
    {
        Game.Setup();
        Game.Command("load Kiosk");
        Host.Frame(0.02f); // Start plays slides[0]
    }

    /// <summary>
    /// Calls HandleClickFunction on the Kiosk object with a slide asset name, the same path a
    /// button click takes.
    /// </summary>
    static void Click(string slide) => Game.Command($"click Kiosk HandleClickFunction {slide}");
    static VideoPlayer Video => Game.Find("Ecran").GetComponent<VideoPlayer>();
    static bool Shown(string name) => Game.Find(name).activeSelf;
    static string Clip => Video.clip.name;

    [Fact]
    public void StartPlaysFirstSlideWithItsButtons()
    {
        Assert.Equal("accueil", Clip);
        Assert.True(Video.isPlaying);
        Assert.True(Shown("BoutonDecouvrir") && Shown("BoutonVisite"));
        Assert.False(Shown("BoutonRetour"));
    }

    [Fact]
    public void LoopingSlideLoopsItsClip()
    {
        // After 4.5 s the clip time lies between 0.4 and 0.6. That shows the clip started over
        // rather than running on or stopping.
        Host.Run(4.5f);
        Assert.Equal("accueil", Clip);
        Assert.True(Video.isPlaying && Video.isLooping);
        Assert.InRange(Video.time, 0.4, 0.6);
    }

    [Fact]
    public void OncePlayedSlideStopsAtItsClipEnd()
    {
        Click("Visite");
        Assert.False(Video.isLooping);
        // Running 4.9 s and then 0.2 s brackets the end of the visite clip, so playback must stop
        // between 4.9 and 5.1 s after the click.
        Host.Run(4.9f);
        Assert.True(Video.isPlaying);
        Host.Run(0.2f);
        Assert.False(Video.isPlaying);
        Assert.Equal("visite", Clip);
    }

    [Fact]
    public void ChainedSlideStartsAfterTheClipLength()
    {
        Click("Intro");
        // The chained menu slide must start between 2.9 and 3.1 s after the click, that is, at the
        // end of the intro clip.
        Host.Run(2.9f);
        Assert.Equal("intro", Clip);
        Host.Run(0.2f);
        Assert.Equal("menu", Clip);
        Assert.True(Video.isPlaying);
    }

    [Fact]
    public void LoopAfterVideoLoopsItsSecondClipFromTheStart()
    {
        Click("Menu");
        Host.Run(1.9f);
        Assert.Equal("menu", Clip);
        Host.Run(0.2f);
        Assert.Equal("menu_boucle", Clip);
        Assert.True(Video.isPlaying && Video.isLooping);
        // A time near zero shows the second clip started from its beginning, not from where the
        // first clip left off.
        Assert.InRange(Video.time, 0, 0.2);
    }

    [Fact]
    public void ExecuteFunctionAfterTimerShowsItsObject()
    {
        Assert.False(Shown("Plan"));
        Click("Visite");
        Assert.True(Shown("Plan"));
    }

    [Fact]
    public void ButtonsSwitchAtOnce()
    {
        Click("Visite");
        Assert.True(Shown("BoutonRetour"));
        Assert.False(Shown("BoutonDecouvrir") || Shown("BoutonVisite"));
    }

    [Fact]
    public void ButtonsSwitchAfterOneSecondWithTimerBoutons()
    {
        Click("Menu");
        // Up to 0.9 s the old buttons stay. By 1.1 s the new set has replaced them.
        Host.Run(0.9f);
        Assert.True(Shown("BoutonDecouvrir") && !Shown("BoutonRetour"));
        Host.Run(0.2f);
        Assert.True(Shown("BoutonVisite") && Shown("BoutonRetour"));
        Assert.False(Shown("BoutonDecouvrir"));
    }

    [Fact]
    public void IdleKioskGoesBackToFirstSlide()
    {
        Click("Menu");
        // The idle wait runs out between 9.9 and 10.1 s after the click, and the first slide's
        // buttons come back with it.
        Host.Run(9.9f);
        Assert.Equal("menu_boucle", Clip);
        Host.Run(0.2f);
        Assert.Equal("accueil", Clip);
        Assert.True(Shown("BoutonDecouvrir") && !Shown("BoutonRetour"));
    }

    [Fact]
    public void ClickRestartsTheIdleWait()
    {
        Click("Menu");
        // The second click at 6 s restarts the wait. At 12 s the kiosk is still on menu_boucle,
        // and it falls back only by 16.1 s, about 10 s after the second click.
        Host.Run(6);
        Click("Menu");
        Host.Run(6);
        Assert.Equal("menu_boucle", Clip);
        Host.Run(4.1f);
        Assert.Equal("accueil", Clip);
    }

    [Fact]
    public void StopCompteurVeilleStopsTheIdleWait()
    {
        Click("Menu");
        Host.Run(5);
        // Visite stops the wait Menu started, so 15 s later the kiosk has still not gone back.
        Click("Visite");
        Host.Run(15);
        Assert.Equal("visite", Clip);
    }

    // Visite sets initVeille too: without StopCompteurVeille its idle wait runs out.
    [Fact]
    public void StopCompteurVeilleWinsOverInitVeille()
    {
        var visite = (Slide)Host.FindAsset("Visite");
        Assert.True(visite.initVeille);
        // This clears the flag on the shared Slide asset itself. The initVeille wait on Visite
        // then runs out just past 10 s.
        visite.StopCompteurVeille = false;
        Click("Visite");
        Host.Run(10.1f);
        Assert.Equal("accueil", Clip);
    }

    [Fact]
    public void ClickDuringChainCancelsTheChainedSlide()
    {
        Click("Intro");
        Host.Run(1);
        // The click at 1 s comes before the intro chain ends at about 3 s, so the chained menu
        // slide must not replace visite.
        Click("Visite");
        Host.Run(3);
        Assert.Equal("visite", Clip);
    }
}
