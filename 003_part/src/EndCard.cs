/*
 * Sets the text to the end score, then fades it in while it drifts upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EndCard : MonoBehaviour
{
    public float speed;
    public int scoreNum;
    void Start()
    {
        StartCoroutine(TimedSpeed());
        TMP_Text tmp = GetComponent<TMP_Text>();
        // For example, a scoreNum of 7 shows "7 growth stages. ".
        tmp.text = scoreNum + " growth stages. ";
    }

    IEnumerator TimedSpeed()
    {
        // Alpha rises by half of deltaTime each frame, so a fade from 0 takes about two seconds
        // while the text moves up speed units per second.
        while (transform.GetComponent<TMP_Text>().color.a < 1)
        {
            transform.position += new Vector3(0, speed * Time.deltaTime, 0);
            TMP_Text text = transform.GetComponent<TMP_Text>();
            Color col = text.color;
            col.a += Time.deltaTime * 0.5f;
            text.color = col;
            yield return new WaitForEndOfFrame();
        }
       
    }
}
