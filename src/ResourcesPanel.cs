/*
 * Shows food, wood and population as name: amount/max text, rewritten every frame from the
 * assigned ResourceController.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesPanel : MonoBehaviour {
    [SerializeField] private Text              _foodText;
    [SerializeField] private Text              _woodText;
    [SerializeField] private Text              _populationText;
    [SerializeField] private ResourceController _resourceController;
    private                  bool               _isDisabled;

    private void Start()
    {
        // Without a controller, the panel turns itself off for good through _isDisabled and logs
        // once instead of failing every frame.
        if (_resourceController != null)
            return;
        
        _isDisabled = true;
        Debug.LogError("ResourceController not initiated in ResourcePanel - missing reference?");
    }

    private void Update()
    {
        if (_isDisabled) return;
        SetResourceText(_foodText,       _resourceController.FoodResource);
        SetResourceText(_woodText,       _resourceController.WoodResource);
        SetResourceText(_populationText, _resourceController.PopulationResource);
    }
    
    private static void SetResourceText(Text text, PlayerResource resource)
    {
        // A missing text field skips only that one resource, so the others still update; the error
        // is logged again every frame.
        if (text == null)
        {
            Debug.LogError($"Could not update resource '{resource.Name}' amount - missing reference?");
            return;
        }
        // For example, 150 of 10000 food is shown as Food: 150/10000.
        text.text = $"{resource.Name}: {resource.Amount}/{resource.MaxAmount}";
    }
}
