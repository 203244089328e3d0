using UnityEngine;

public class Quality : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Requests 8x multisample anti-aliasing once, when this object starts.
        QualitySettings.antiAliasing = 8;
    }
}
