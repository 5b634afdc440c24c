using Sirenix.OdinInspector;
using UnityEngine;

public class CameraMaskSetter : MonoBehaviour
{
    [SerializeField] private LayerMask mask;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Replaces the whole culling mask instead of adding layers to it.
    /// </summary>
    public void SetCameraMask(Camera camera)
    {
        camera.cullingMask = mask;
    }
}
