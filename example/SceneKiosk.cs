using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using ZALRINOR;

// Scene 4 Kiosk: ZALRINOR's MainScript plays Slide assets on a video screen with three named
// buttons. A button's click is `click Kiosk HandleClickFunction <slide>`.
//   Accueil  loops its clip; the idle countdown does not run there.
//   Intro    plays once and chains to Menu when its clip ends; starts the idle countdown.
//   Menu     plays once, then loops menu_boucle; its buttons show after 1 s; idle countdown.
//   Visite   plays once and shows the Plan; initVeille and StopCompteurVeille both set: no idle return.
public static partial class Scenes
{
    public static void Kiosk()
    {
        var ecran = new GameObject("Ecran").AddComponent<VideoPlayer>();

        var boutons = new GameObject("Boutons");
        foreach (var name in new[] { "BoutonDecouvrir", "BoutonVisite", "BoutonRetour" })
        {
            var b = new GameObject(name);
            b.transform.SetParent(boutons.transform);
            b.AddComponent<Button>();
        }

        var plan = new GameObject("Plan");
        plan.AddComponent<RawImage>().texture = new Texture { name = "plan" };
        plan.SetActive(false);

        VideoClip Clip(string name, double length) => new VideoClip { name = name, length = length };
        List<string> Show(params string[] names) => new List<string>(names);

        var menu = Host.Asset<Slide>("Menu", ("videoClip", Clip("menu", 2)),
            ("isLoopAfterVideo", true), ("videoAfterLoop", Clip("menu_boucle", 1.5)),
            ("initVeille", true), ("TimerBOUTONS", true), ("buttonsToActivate", Show("BoutonVisite", "BoutonRetour")));
        var accueil = Host.Asset<Slide>("Accueil", ("videoClip", Clip("accueil", 4)), ("isLoop", true),
            ("StopCompteurVeille", true), ("buttonsToActivate", Show("BoutonDecouvrir", "BoutonVisite")));
        var intro = Host.Asset<Slide>("Intro", ("videoClip", Clip("intro", 3)),
            ("isSliderAfterSlide", true), ("SliderAfterSlide", menu),
            ("initVeille", true), ("buttonsToActivate", Show("BoutonRetour")));
        var visite = Host.Asset<Slide>("Visite", ("videoClip", Clip("visite", 5)),
            ("ExecuteFunctionAfterTimer", true), ("ScriptToExecute", plan),
            ("initVeille", true), ("StopCompteurVeille", true), ("buttonsToActivate", Show("BoutonRetour")));

        var main = new GameObject("Kiosk").AddComponent<MainScript>();
        main.timerCompteurVeille = 10;
        main.boutons = boutons.transform;
        main.video_player = ecran;
        main.slides = new[] { accueil, intro, menu, visite };
    }
}
