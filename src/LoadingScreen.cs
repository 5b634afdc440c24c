using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the progress bar that MenuManager fills while the game scene loads.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    [SerializeField] public Slider progressBar;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
