/*
 * Unit button that reports presses to its parent ActionPanel and shows the unit's own
 * SpriteRenderer sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitButton : ButtonBehaviour {
    [SerializeField] private Image _unitImage;

    private void Start()
    {
        PanelBehaviour = GetComponentInParent<ActionPanel>();
    }
    
    protected override void SetImageSprite(GameObject go)
    {
        _unitImage.sprite = go.GetComponent<SpriteRenderer>().sprite;
    }
}
