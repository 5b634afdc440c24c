using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;


public class ScareCounterUIHandler : MonoBehaviour
{
    /// <summary>
    /// Drives the inspector error box; true when the format string lacks a "{0}" slot, so the
    /// counter would never appear in the label.
    /// </summary>
    private bool FormatCheck => ! format.Contains("{0}");
    
    
    [SerializeField] Text label;
    [SerializeField] [InfoBox("Must contains a {0}", InfoMessageType.Error ,"FormatCheck")] string format = "x{0}";
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Negative counts blank the label, which is how the -1 sent for endless scare areas shows as
    /// no counter.
    /// </summary>
    public void UpdateCounter(int counter)
    {
        if(counter >= 0)
            label.text = string.Format(format, counter);
        else
            label.text = string.Empty;
    }
}
