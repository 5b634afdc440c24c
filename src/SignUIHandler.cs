using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared element for keyboard keys and input slots; a button is needed only when withButton is
/// set.
/// </summary>
public class SignUIHandler : MonoBehaviour
{
    [SerializeField] private bool withButton = true;
    [SerializeField] public Image spritePlace;
    
    [ShowIf(nameof(withButton))]
    [SerializeField] public Button button;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
