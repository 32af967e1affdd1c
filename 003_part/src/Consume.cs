/*
 * When an object tagged Player enters this trigger, plays the attached Animation and starts a
 * coroutine. After one second, the coroutine deactivates this object if deactivate is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Consume : MonoBehaviour
{
    public GameObject scoreNum;
    public bool deactivate;
    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            GetComponent<Animation>().Play();
            StartCoroutine(food(other.gameObject));
            
        }

    }

    IEnumerator food(GameObject other)
    {
        yield return new WaitForSeconds(1f);

        if (deactivate)
        {
            gameObject.SetActive(false);
        }
    }
}
