using UnityEngine;
using UnityEngine.UI;

public class GalleryGridUIElement : MonoBehaviour
{
    [SerializeField] public Image statePlace;
    [SerializeField] public Text idPlace;
    [HideInInspector] private int id;

    public int ID
    {
        get { return id; }
        set
        {
            id = value;
            // Shown label is one-based while the ID stays zero-based, so ID 0 displays as "1".
            idPlace.text = (id + 1).ToString();
        }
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
