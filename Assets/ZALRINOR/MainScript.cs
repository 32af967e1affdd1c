using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace ZALRINOR
{

    /// <summary>
    /// Drives the kiosk from a chain of Slide assets. Each slide sets the clip, the loop mode, the
    /// follow-up step and the visible buttons.
    /// </summary>
    public class MainScript : MonoBehaviour
    {
        /// <summary>
        /// Filled from the children of boutons at every slide change, and never cleared.
        /// </summary>
        List<Button> allButtons = new List<Button>();
        /// <summary>
        /// Idle delay in whole seconds before the kiosk goes back to slides[0].
        /// </summary>
        public int timerCompteurVeille;
        public Transform boutons;

        public VideoPlayer video_player;

        public Slide[] slides;

        // Start is called before the first frame update
        void Start()
        {
            // slides must hold at least one element, because the idle timer also comes back here.
            HandleClickFunction(slides[0]);
        }

        /// <summary>
        /// Entry point for button clicks and automatic chaining. It resets the coroutines and the
        /// player before applying the new slide.
        /// </summary>
        public void HandleClickFunction(Slide slide)
        {
            allButtons.AddRange(boutons.GetComponentsInChildren<Button>()); // Mettre tous les boutons dans une liste

            // This also stops the idle timer, so after this line the idle timer runs only if the
            // new slide sets initVeille.
            StopAllCoroutines();  // Désactive toutes les Coroutines pour permettre la lecture d'une seul vidéo a la fois 
            video_player.Stop(); // Désactive la fonction visuelle de la video_player pour permettre un affichage propre 

            /* Mise a jours différents cas pour le comportement de Initialisation après temps d'inactivité */
            if (slide.initVeille) // Si en cliquant sur la slide le temps d'inactivité doit reprendre
            {
                StopCoroutine("activation_compteur_veille"); //on arrête la couroutine d'inactivité en cours 
                // The string form is needed here because StopCoroutine by name only stops
                // coroutines that were started by name.
                StartCoroutine("activation_compteur_veille", timerCompteurVeille); // puis on la relance pour redemarrer le compteur de temps 
            }
            if (slide.StopCompteurVeille) // si le clique actuel doit stopper la couroutine 
            {
                // When both flags are set this line wins, and no idle timer is left running.
                StopCoroutine("activation_compteur_veille"); //on arrête la couroutine d'inactivité en cours et ainsi stoppe l'activation de la veille et l'initialisation 
            }

            /* Mise a jours différents cas pour les lectures video en mode boucle ( loop ) */
            if (!slide.isLoop) // Si le clique actuel ne comporte pas le fait d'être en boucle ( loop ) dans ce cas c'est une vidéo qui ne doit être lu qu'une fois 
            {
                video_player.isLooping = false; // Desactivation du mode "loop"
                video_player.clip = slide.videoClip; //Insère le clip a lire 
                video_player.Play(); // Activation de la vidéo sans le mode loop pour lu seulement la vidéo X 1 

                if (slide.isSliderAfterSlide) // si le clique actuel doit changer de slide 
                {
                    // The wait equals the length of the clip just assigned, in seconds. For
                    // example, a clip of 12.5 s chains after 12.5 s.
                    float timerActual = (float)video_player.length; //Calcule le temps de la vidéo actuel
                    // The chain runs only while no other slide change happens, since every change
                    // calls StopAllCoroutines first.
                    StartCoroutine(activation_slider_suivant(timerActual, slide.SliderAfterSlide)); // on va passer a la slide suivant : on démarre la couroutine
                }

                if (slide.ExecuteFunctionAfterTimer) // Si la slide doit activer un objet de la scene
                {
                    // The object is only activated here and never deactivated on later slides.
                    slide.ScriptToExecute.SetActive(true); //on active le gameObject ScriptToExecute dans la scene
                }

                if (slide.isLoopAfterVideo) // Si la vidéo n'est pas un clique de bouton à l'inverse on veut après avoir eu la vidéo une petite vidéo qui va tourner en mode loop 
                {
                    float timerActual = (float)video_player.length; //Calcule le temps de la vidéo actuel
                    StartCoroutine(activation_compteur_video_loop(timerActual, slide.videoAfterLoop)); // on va attendre la fin de la video puis démarre la couroutine pour insérer la petite vidéo loop
                }
            }
            else // à l'inverse si la vidéo est en mode boucle ( loop )
            {
                video_player.isLooping = true; // Activation du mode "loop"
                video_player.clip = slide.videoClip; //Insère le clip a lire 
                video_player.Play(); // Activation de la vidéo avec le mode loop pour lu la vidéo en boucle infini ( X ~ )
            }

            /* Mise a jours différents cas pour l'activation de boutons en terme de temps */
            if (slide.TimerBOUTONS)
            {
                // The delay is fixed at 1 second. Until it runs, buttons keep the state left by
                // the previous slide.
                StartCoroutine(activation_bouton_delayed(1, slide));
            }
            else
            {
                foreach (Button button in allButtons)
                {
                    // Makes sure every button carries a CanvasGroup before its visibility is
                    // switched.
                    if (button.GetComponent<CanvasGroup>() == null)
                        button.gameObject.AddComponent<CanvasGroup>();

                    // Buttons match by exact GameObject name, case-sensitive, so renaming a button
                    // in the scene breaks the match.
                    if (slide.buttonsToActivate.Contains(button.name))
                    {
                        button.gameObject.SetActive(true);
                    }
                    else
                    {
                        button.gameObject.SetActive(false);
                    }
                }
            }
        }

        void ActivationSliderSuivant(Slide slidersuivant)
        {
            HandleClickFunction(slidersuivant);
        }

        // la couroutine avec le video clip AfterTimer
        IEnumerator activation_compteur_video_loop(float timer, VideoClip videoclipAfterTimer)
        {
            yield return new WaitForSeconds(timer);
            //on vas instancier la vidéo qui va tourner en boucle a la fin du clip
            video_player.isLooping = true;
            video_player.clip = videoclipAfterTimer;
            video_player.Play();
        }

        IEnumerator activation_compteur_veille(int timer)
        {
            yield return new WaitForSeconds(timer);
            // Replays the first slide just as at startup.
            Start();
        }

        IEnumerator activation_slider_suivant(float timer, Slide slidersuivant)
        {
            // Retourne le résultat avec un temps d'attente sur la couroutine pour passer a la vidéo suivante 
            // Permet un changement automatique de Slide donc de Vidéo 
            yield return new WaitForSeconds(timer);
            ActivationSliderSuivant(slidersuivant); // On passe a la slide suivant 
        }

        IEnumerator activation_bouton_delayed(int timer, Slide slide)
        {
            yield return new WaitForSeconds(timer);
            // Same activation rule as the immediate branch, applied one second later.
            foreach (Button button in allButtons)
            {
                if (button.GetComponent<CanvasGroup>() == null)
                    button.gameObject.AddComponent<CanvasGroup>();

                if (slide.buttonsToActivate.Contains(button.name))
                {
                    button.gameObject.SetActive(true);
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
            }
        }
    }
}
