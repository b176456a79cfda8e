/*
 * Sets the camera's orthographic size to the default at Start; on scroll, it changes the main
 * camera's size by scroll times sensitivity, clamped to the zoom limits.
 */
using UnityEngine;

public class ZoomController : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;
    
    [SerializeField]
    private int _minZoom = 3;
    
    [SerializeField]
    private int _maxZoom = 9;

    [SerializeField]
    private int _defaultZoom = 5;

    [SerializeField]
    private float _sensitivity = 1f;

    private void Start()
    {
        _camera.orthographicSize = _defaultZoom;
    }

    private void Update()
    {
        if (Mathf.Approximately(Input.GetAxis("Mouse ScrollWheel"), 0f))
        {
            return;
        }
        
        var value = Camera.main.orthographicSize;
        
        // A positive scroll value shrinks the size and zooms in; e.g. size 5, scroll 0.1 and
        // sensitivity 10 give 4.
        value -= Input.GetAxis("Mouse ScrollWheel") * _sensitivity;

        value = Mathf.Clamp(value, _minZoom, _maxZoom);

        Camera.main.orthographicSize = value;
    }
}
