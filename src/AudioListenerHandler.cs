using UnityEngine;

public class AudioListenerHandler : MonoBehaviour
{
    /// <summary>
    /// Volume is all or nothing, 1 when on and 0 when off.
    /// </summary>
    public bool Volume { set => AudioListener.volume = value ? 1 : 0; }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
