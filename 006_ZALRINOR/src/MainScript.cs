/*
 * Drives one VideoPlayer through a chain of slides. Each click or idle return restarts a single
 * coroutine that plays the slide's looping clip, waits a timed interval, switches to its
 * after-timer clip, shows the slide's buttons and then moves to the next slide's clip. A separate
 * Timer coroutine, armed for slides with TimerBOUTONS, returns to a fresh copy of the first slide
 * after about ten seconds. Both coroutines are started by name so that restarting one stops its
 * earlier run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace ZALRINOR
{

    public class MainScript : MonoBehaviour
    {
        public int timerCompteurVeille;
        public Transform boutons;

        public VideoPlayer video_player;
        public Slide[] slides;
        // The copy of the opening slide that the idle timer last played.
        Slide idleSlide;
        public void HandleClickFunction(Slide slide)
        {
            // Started by name so that the sequence still running for an earlier slide can be
            // stopped, and it no longer overwrites the video and buttons of this one.
            StopCoroutine("ExecuteCoroutineFunction");
            StartCoroutine("ExecuteCoroutineFunction", slide);
        }
        IEnumerator ExecuteCoroutineFunction(Slide slide)
        {
            var timer = 0f;
            // Unity objects convert to false when unassigned, so a slide without an after-loop
            // clip falls back to its main clip.
            var videoclipAfterTimer = slide.videoAfterLoop ? slide.videoAfterLoop : slide.videoClip;
            // Without a chained slide, the sequence ends on the first slide in the array.
            var slidersuivant = slide.isSliderAfterSlide ? slide.SliderAfterSlide : slides[0];
            // The clip is cleared and a frame passes before the new clip is assigned.
            video_player.clip = null;
            yield return null;
            // Restarts the idle countdown for button slides that do not chain to another slide.
            if (!slide.isSliderAfterSlide && slide.TimerBOUTONS) { StopCoroutine("Timer"); StartCoroutine("Timer"); }
            video_player.isLooping = true;
            video_player.clip = slide.videoClip;
            video_player.Play();

            if (!slide.isSliderAfterSlide)
            {
                // With videoClipTimer at 5, this loop runs about 5 seconds of frame time before
                // looping is set from isLoopAfterVideo.
                while (timer < slide.videoClipTimer)
                {
                    timer += Time.deltaTime;
                    yield return null;
                }
                video_player.isLooping = slide.isLoopAfterVideo;
                if (slide.ExecuteFunctionAfterTimer) slide.ScriptToExecute.SendMessage("UpdateScriptFunction");
                while (timer < slide.videoClipTimer)
                {
                    timer += Time.deltaTime;
                    yield return null;
                }
            }
            else
            {
                // A chained slide waits for the duration set on the next slide, not on this one.
                while (timer < slidersuivant.videoClipTimerAfterSlider)
                {
                    timer += Time.deltaTime;
                    yield return null;
                }
            }
            video_player.clip = null;
            yield return null;
            video_player.clip = slide.isLoopAfterVideo ? videoclipAfterTimer : slide.videoAfterLoop;
            video_player.isLooping = slide.isLoopAfterVideo;
            video_player.Play();
            if (!slide.isSliderAfterSlide && slide.TimerBOUTONS)
            {
                // All buttons are hidden first, and only children whose name appears in
                // buttonsToActivate are shown again, so a name that matches no child shows
                // nothing.
                foreach (Transform child in boutons)
                    child.gameObject.SetActive(false);
                foreach (var buttonName in slide.buttonsToActivate)
                {
                    foreach (Transform child in boutons)
                        if (child.name == buttonName) child.gameObject.SetActive(true);
                }
            }
            // Lets the after-timer clip play through before the next slide's video replaces it.
            yield return new WaitForSeconds((float)video_player.length);
            //slidersuivant video
            video_player.isLooping = true;
            video_player.clip = slidersuivant.videoClip;
            video_player.Play();

            //slide suivant timer
            if (!slide.isSliderAfterSlide && !slide.isLoopAfterVideo)
            {
                // With no chained slide and no loop after the video, the wait runs again before
                // the next slide's idle countdown is armed.
                timer = 0f;
                while (timer < slide.videoClipTimer)
                {
                    timer += Time.deltaTime;
                    yield return null;
                }
                if (slidersuivant.TimerBOUTONS)
                {
                    StopCoroutine("Timer"); StartCoroutine("Timer");
                }


            }
        }
        void Start()
        {

            // Playback starts from a copy of the first slide asset rather than from the asset
            // itself.
            var slideInit = Instantiate(slides[0]);
            HandleClickFunction(slideInit);

        }
        private void Update()
        {
            // Passes the configured value on every frame.
            Main.instance.setTimerReset(timerCompteurVeille);
        }
        IEnumerator Timer()
        {
            // Counts ten one-second waits, so the return comes about ten seconds after the last
            // restart.
            var timer = 0;
            while (timer < 10)
            {
                timer += 1;
                yield return new WaitForSeconds(1);
            }
            // The copy made at the last idle return is released, so copies do not pile up.
            if (idleSlide) Destroy(idleSlide);
            idleSlide = Instantiate(slides[0]);
            HandleClickFunction(idleSlide);
            Main.instance.SimuletInactiveTime();
        }
    }
}
