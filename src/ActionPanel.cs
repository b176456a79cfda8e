/*
 * Fills the panel with one unit button per spawnable object and passes a pressed button's object
 * to the SelectionController to spawn a unit. Each call to SetButtons first destroys the existing
 * buttons, and then the base class creates new ones through Spawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionPanel : PanelBehaviour {
    [SerializeField] private GameObject       _unitButton;
    private                  SelectionController _selectionController;
    
    protected override void Start()
    {
        base.Start();
        _selectionController = FindObjectOfType<SelectionController>();
    }

    /// <summary>
    /// This method hides the base SetButtons with new, so old buttons are cleared first only when
    /// the call is made through an ActionPanel reference.
    /// </summary>
    public new void SetButtons(HashSet<GameObject> spawnableObjects)
    {
        DestroyButtons();
        base.SetButtons(spawnableObjects);
    }
    
    protected override void Spawn(GameObject spawnableObject)
    {
        var button = Instantiate(_unitButton, transform);
        button.GetComponent<ButtonBehaviour>().GameObject = spawnableObject;
        Buttons.Add(button);
    }

    public void DestroyButtons()
    {
        foreach (var button in Buttons)
            Destroy(button);
        // A fresh list replaces the old one, whose entries now refer to destroyed objects.
        Buttons = new List<GameObject>();
    }

    public override void SendGameObject(GameObject go)
    {
        _selectionController.SpawnUnit(go);
    }
}
