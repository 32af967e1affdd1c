using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace ZALRINOR
{
    /// <summary>
    /// Lets the editor create slide assets through the Slide menu.
    /// </summary>
    [CreateAssetMenu(menuName = "Slide/New slide")]
    public class Slide : ScriptableObject
    {
        /* Init Veille */ /* Désactivation + Activation du timer */
        public bool isLoop; // la slide comporte des vidéos en mode loop 
        /// <summary>
        /// When set, reaching this slide starts the idle countdown again from zero.
        /// </summary>
        public bool initVeille; // le fait de reset le timer est présent a cette slide (clic actuel) 
        /// <summary>
        /// Applied after initVeille, so it overrides it when both are set.
        /// </summary>
        public bool StopCompteurVeille; // le compteur de veille ne doit pas agir sur ce clique (actuel)

        /* Video Coroutine suivant le timer */
        public bool isLoopAfterVideo; // le fait que la slide comporte une vidéo en mode loop après la vidéo en elle-même
        /// <summary>
        /// Read only when isLoop is false. The next slide starts once the clip has played once.
        /// </summary>
        public bool isSliderAfterSlide; // le fait que la slide initie la lecture d'une slide suivant après la fin de sa video 
        /// <summary>
        /// Must be set when isSliderAfterSlide is true.
        /// </summary>
        public Slide SliderAfterSlide; // slide qui va permettre la suite automatique des slides (fin de la video = changement(s) de slide)

        public VideoClip videoClip; // inserer video actuelle dans le videoplayer 
        /// <summary>
        /// Looped after videoClip ends, when isLoopAfterVideo is set and isLoop is false.
        /// </summary>
        public VideoClip videoAfterLoop; // inserer video apres loop dans le videoplayer 
        public float videoClipTimer; //check le temps de la video actuelle 
        public float videoClipTimerAfterSlider; // check le temps de la video actuelle avant qu'on puisse changer de slide 

        public bool ExecuteFunctionAfterTimer; // active ScriptToExecute lors du changement de slide 
        public GameObject ScriptToExecute; //objet activé par la slide 

        /* ToggleActivation bouton (Avec Timer / sans Timer) */
        public List<string> buttonsToActivate = new List<string>();//activation selon les boutons présent pour cette slide 
        /// <summary>
        /// When false the buttons switch immediately. When true they switch after one second.
        /// </summary>
        public bool TimerBOUTONS; // afficher les boutons après 1 seconde 
    }
}
