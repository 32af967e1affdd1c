using UnityEngine;

public class webcam : MonoBehaviour
{
    WebCamTexture texture;

    // Start is called before the first frame update
    void Start()
    {
        // No device named, so the default camera is used.
        texture = new WebCamTexture();
        Debug.Log(texture.deviceName);
        // Using material gives this object its own material copy.
        GetComponent<Renderer>().material.mainTexture = texture;
        texture.Play();
        
    }

    // Releases the device when the object or its scene goes.
    void OnDestroy()
    {
        if (texture != null) texture.Stop();
    }
}
