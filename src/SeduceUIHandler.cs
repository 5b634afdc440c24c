using UnityEngine;
using UnityEngine.UI;

public class SeduceUIHandler : MonoBehaviour
{
    [SerializeField] SeduceSettings setting;
    [SerializeField] private Image progressBar;

    /// <summary>
    /// Converts a raw meter value to a 0..1 fill; this asset should match the manager's settings.
    /// </summary>
    public float SeduceBar
    {
        set => progressBar.fillAmount = value / setting.maxSeduce; 
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
