using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Its update is empty, and these fields are only set up in the inspector.
/// </summary>
public class RootGrower : MonoBehaviour {
    [SerializeField] private RootController manager; // inherit root controller
    [SerializeField] private System.Collections.Generic.List<GameObject> roots; // holds prefabs
    private int index = 2; // determines stopping point for the root animator

    private void Update() {

    }

}
