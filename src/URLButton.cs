/*
 * Opens an inspector-configured URL through Application.OpenURL when Open is called.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class URLButton : MonoBehaviour
{
    [SerializeField]
    private string URL;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void Open()
    {
        Application.OpenURL(URL);
    }
}
