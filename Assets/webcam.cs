using UnityEngine;

public class webcam : MonoBehaviour
{
    WebCamTexture w;

    // Start is called before the first frame update
    void Start()
    {
        // No device named, so the default camera is used.
        w = new WebCamTexture();
        Debug.Log(w.deviceName);
        // Using material gives this object its own material copy.
        GetComponent<Renderer>().material.mainTexture = w;
        w.Play();
        
    }

    // Releases the device when the object or its scene goes.
    void OnDestroy()
    {
        if (w != null) w.Stop();
    }
}
