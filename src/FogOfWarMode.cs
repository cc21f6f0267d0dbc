/*
 * Clears the camera to a solid colour for the first frame; after that, unless isDynamic is set, it
 * clears only depth, so earlier colour stays drawn.
 */
using UnityEngine;

public class FogOfWarMode : MonoBehaviour
{
    private Camera _camera;
    public bool isDynamic;

    void Start()
    {
        _camera = GetComponent<Camera>();
        _camera.clearFlags = CameraClearFlags.SolidColor;
    }

    void OnPostRender()
    {
        if (!isDynamic)
            _camera.clearFlags = CameraClearFlags.Depth;
    }
}
