/*
 * Building button that reports presses to its parent StancesPanel and shows the sprite from the
 * building's Selectable renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingButton : ButtonBehaviour {
    [SerializeField] private Image _buildingImage;

    private void Start()
    {
        PanelBehaviour = GetComponentInParent<StancesPanel>();
    }

    protected override void SetImageSprite(GameObject go)
    {
        _buildingImage.sprite = go.GetComponent<Selectable>().GetRenderer().sprite;
    }
}
