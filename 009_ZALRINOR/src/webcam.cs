using UnityEngine;

public class webcam : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // No device named, so the default camera is used.
        WebCamTexture w = new WebCamTexture();
        Debug.Log(w.deviceName);
        // Using material gives this object its own material copy.
        GetComponent<Renderer>().material.mainTexture = w;
        w.Play();
        
    }
}
