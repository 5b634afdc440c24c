using UnityEngine;

public class SignEnemyHandler : MonoBehaviour
{
    /// <summary>
    /// Shows one sign of the win combination; SignsManager enables and disables it.
    /// </summary>
    public SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
