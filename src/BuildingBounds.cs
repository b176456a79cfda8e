/*
 * Hides its sprite at Awake and returns that sprite's world bounds on request.
 */
using UnityEngine;

public class BuildingBounds : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _spriteRenderer;
    
    private void Awake()
    {
        _spriteRenderer.enabled = false;
    }

    public Bounds Bounds()
    {
        return _spriteRenderer.bounds;
    }
}
