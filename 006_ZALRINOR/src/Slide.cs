/*
 * Holds the settings of one slide as an asset made from the editor menu: its clips and durations
 * that MainScript uses to time playback, the next slide to chain to, a target for a message, and
 * the names of the buttons to show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace ZALRINOR
{
    [CreateAssetMenu(menuName = "Slide/New slide")]
    public class Slide : ScriptableObject
    {
        public bool isLoop = false;
        public bool initVeille = false;
        public bool StopCompteurVeille = false;
        public bool isLoopAfterVideo = false;
        public bool isSliderAfterSlide = false;
        public Slide SliderAfterSlide;
        public VideoClip videoClip;
        public VideoClip videoAfterLoop;
        public float videoClipTimer;
        public float videoClipTimerAfterSlider;
        public bool ExecuteFunctionAfterTimer;
        public GameObject ScriptToExecute;
        public bool TimerBOUTONS = false;
        public List<string> buttonsToActivate;
    }
}
