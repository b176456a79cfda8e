/*
 * Highlights a selected object by tinting its sprite renderer green and restores the color
 * captured in Start when it is deselected; it also exposes the object's type and renderer.
 */
using UnityEngine;

public class Selectable : MonoBehaviour {
    public enum Types {
        None      = 0,
        Resource  = 3,
        Building  = 9,
        Unit      = 10
    }

    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private Types          _type;
    
    private Color _mainColor;
    private Color _selectionColor;

    private void Start()
    {
        _mainColor = _spriteRenderer.color;
        _selectionColor = Color.green;
        
        // A type of None is logged as a likely setup error, but the object keeps working.
        if (_type == Types.None)
            Debug.LogError($"Selectable object has been given a type of {nameof(Types.None)}! Is this intentional?");
    }

    public Types Type => _type;

    public void Deselect()
    {
        Select(false);
    }

    public void Select(bool select = true)
    {
        _spriteRenderer.color = !select ? _mainColor : _selectionColor;
    }

    public SpriteRenderer GetRenderer()
    {
        return _spriteRenderer;
    }
}
