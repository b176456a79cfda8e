/*
 * Turns mouse and keyboard input into a selection of Selectable objects and gives orders to it.
 * Each frame, Update tries the handlers in a fixed order and stops at the first that acts: select
 * all units, move units, delete, spawn from buildings, then click or box selection, after which
 * the action panel is rebuilt. A left press records its start point and whether it landed on panel
 * buttons; a press on the UI blocks input until release. A reset replaces the set rather than
 * clearing it, and destroyed members are pruned after loops end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectionController : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private SpriteRenderer _boxSelection;

    /// <summary>
    /// Destroyed members stay in the set until NullRefreshSelectables or a reset removes them, so
    /// loops test each entry before use.
    /// </summary>
    private HashSet<Selectable> _selectables;
    /// <summary>
    /// The enum is compared with &lt; and &gt; to rank kinds, and a higher kind displaces a lower
    /// one.
    /// </summary>
    private Selectable.Types _selectableType;
    private StancesPanel _stancesPanel;
    private ActionPanel _actionPanel;

    /// <summary>
    /// World point of the last left press and one corner of the selection box.
    /// </summary>
    private Vector2 _boxStartOrigin;

    /// <summary>
    /// Set when a loop meets a destroyed member; pruning waits until the loop ends because a
    /// HashSet cannot be changed during foreach.
    /// </summary>
    private bool _nullRefresh;
    /// <summary>
    /// True from a left press on panel buttons until the next left release.
    /// </summary>
    private bool _clickOnUi;

    private void Start()
    {
        _boxSelection.enabled = false;

        _stancesPanel = FindObjectOfType<StancesPanel>();
        _actionPanel = FindObjectOfType<ActionPanel>();
        
        // The set is still null here, so this only creates an empty set with type None.
        RefreshSelectables();
    }

    private void Update()
    {
        // Runs before the early returns, so the box hides on release even though the rest of that
        // frame is skipped.
        DisableBoxSelectionRenderer();
        
        // Also true on every left release, so the release frame does nothing else.
        if (WasClickOnUi())
        {
            return;
        }

        // The handlers run in priority order; e.g. pressing X and right-clicking in one frame only
        // selects all units.
        if (SelectAllUnits())
        {
            return;
        }
        
        if (SetTargetForUnits())
        {
            return;
        }
        
        if (DeleteCurrentSelection())
        {
            return;
        }

        if (SpawnEveryUnitFromSelectedBuildings())
        {
            return;
        }
        
        // Must run before the selection step, so a press frame already has its own start point and
        // UI flag instead of the previous press's.
        SetBoxStartOrigin();
        if (!RefreshSelectablesWithBoxSelection())
        {
            return;
        }
        
        // Reached only when click or box selection ran this frame.
        SetSpawnableUnitsToUi();
    }
    
    public void SpawnUnit(GameObject go)
    {
        // With no buildings selected, stale unit buttons are removed instead of spawning.
        if (_selectableType != Selectable.Types.Building)
        {
            _actionPanel.DestroyButtons();
            return;
        }
        
        foreach (var selectable in _selectables)
        {
            // A building without a UnitSpawner trains nothing, as on the action panel.
            if (!selectable || !selectable.GetComponent<UnitSpawner>())
            {
                continue;
            }
            
            // Each spawner ignores go unless it is among its own spawnable units, and it charges
            // the ResourceController on this same game object.
            selectable.GetComponent<UnitSpawner>().Spawn(go, GetComponent<ResourceController>());
        }
    }

    private bool WasClickOnUi()
    {
        if (!Input.GetMouseButtonUp(0))
        {
            return _clickOnUi;
        }

        _clickOnUi = false;
        return true;
    }
    
    private bool RefreshSelectablesWithBoxSelection()
    {
        // Runs on every frame the left button is held, so the selection is rebuilt continuously
        // during a drag.
        if (!Input.GetMouseButton(0) || _clickOnUi)
        {
            return false;
        }

        // Without Shift, the set resets to empty with type None each frame, so any type can be
        // picked and a shrinking box drops objects.
        if (!CheckShift())
        {
            RefreshSelectables();
        }

        var ray = _camera.ScreenPointToRay(Input.mousePosition);
        var boxEndOrigin = ray.origin;
        
        // For calculating box size
        var width = boxEndOrigin.x - _boxStartOrigin.x;
        var height = boxEndOrigin.y - _boxStartOrigin.y;
        
        // Both extents under 0.07 world units count as a click; e.g. width 0.05 and height 0.03
        // give 0.0025, a click, while a width of 0.08 gives 0.0064, a drag.
        if (Mathf.Max(width * width, height * height) < 0.0049f)
        {
            HashSet<Selectable> formerSelectables = null;
            if (CheckShift())
            {
                // The hits are gathered apart from the former set, so only the clicked object
                // joins it.
                formerSelectables = _selectables;
                _selectables = new HashSet<Selectable>();
            }
            BoxSelect(width, height, boxEndOrigin);
            if (_selectables.Count == 0)
            {
                // If the click hit nothing, the previous set comes back; without Shift this is
                // an empty set.
                _selectables = formerSelectables ?? new HashSet<Selectable>();
                return false;
            }
            // HashSet order is unspecified, so when several objects overlap, any one of them may
            // be the one kept.
            var firstSelectable = _selectables.First();
            // A clicked object of a higher kind replaces the former set, which is deselected below.
            if (formerSelectables != null && formerSelectables.Any(selectable => selectable.Type < firstSelectable.Type))
            {
                _selectables.UnionWith(formerSelectables);
                formerSelectables = null;
            }
            foreach (var selectable in _selectables)
            {
                selectable.Deselect();
            }
            // Without Shift, or after a higher kind was clicked, only the clicked object remains;
            // otherwise it is added to the former set.
            _selectables = formerSelectables == null
                ? new HashSet<Selectable> {firstSelectable}
                : new HashSet<Selectable>(formerSelectables) {firstSelectable};
            foreach (var selectable in _selectables)
            {
                selectable.Select(true);
            }
        }
        else
        {
            // The box sprite is shown only for drags, never for clicks.
            if (!_boxSelection.enabled)
            {
                _boxSelection.enabled = true;
            }

            BoxSelect(width, height, boxEndOrigin);
        }

        return true;
    }

    private bool SelectAllUnits()
    {
        if (!Input.GetKeyDown(KeyCode.X))
        {
            return false;
        }
        
        // The old members are deselected; only units are added, and the type changes only if at
        // least one unit was found.
        var allSelectables = FindObjectsOfType<Selectable>();
        
        RefreshSelectables(_selectableType);
            
        for (var i = 0; i < allSelectables.Length; i++)
        {
            if (allSelectables[i].Type != Selectable.Types.Unit)
            {
                continue;
            }

            _selectables.Add(allSelectables[i]);
            allSelectables[i].Select(true);
        }

        if (_selectables.Count > 0)
        {
            _selectableType = Selectable.Types.Unit;
        }

        return true;
    }

    private bool DeleteCurrentSelection()
    {
        // Resources cannot be deleted.
        if (!Input.GetKeyDown(KeyCode.Delete) || _selectableType == Selectable.Types.Resource)
        {
            return false;
        }

        DeleteSelectedObjects(CheckShift());
        return true;
    }

    private bool SetTargetForUnits()
    {
        if (!Input.GetMouseButtonDown(1) || _selectableType != Selectable.Types.Unit)
        {
            return false;
        }

        var ray = _camera.ScreenPointToRay(Input.mousePosition);
        var hits = Physics2D.RaycastAll(ray.origin, ray.direction);

        Harvestable harvestable = null;
        // The first hit carrying a Harvestable is used; if there is none, harvestable stays null,
        // and each harvester receives null.
        for (var i = 0; i < hits.Length; i++)
        {
            if (!hits[i].transform.gameObject.GetComponent<Harvestable>())
            {
                continue;
            }

            harvestable = hits[i].transform.gameObject.GetComponent<Harvestable>();
            break;
        }

        foreach (var selectable in _selectables)
        {
            if (selectable)
            {
                if (selectable.GetComponent<HarvestController>())
                {
                    selectable.GetComponent<HarvestController>().SetHarvestable(harvestable);
                }

                // Every live member is assumed to carry a UnitBehaviour, and all of them get the
                // same world point under the mouse.
                selectable.gameObject.GetComponent<UnitBehaviour>().SetTarget(ray.origin);
            }
            else
            {
                _nullRefresh = true;
            }
        }
        
        if (_nullRefresh)
        {
            NullRefreshSelectables();
        }
        
        return true;
    }

    private bool SpawnEveryUnitFromSelectedBuildings()
    {
        if (!Input.GetKeyDown(KeyCode.N) || _selectableType != Selectable.Types.Building)
        {
            return false;
        }

        foreach (var selectable in _selectables)
        {
            if (selectable)
            {
                var unitSpawner = selectable.gameObject.GetComponent<UnitSpawner>();
                if (!unitSpawner)
                {
                    continue;
                }

                // Each building tries to spawn one of every unit it offers; each attempt checks
                // and pays for resources on its own, so later attempts fail once resources run
                // short.
                foreach (var spawnableObject in unitSpawner.GetSpawnableUnits())
                {
                    unitSpawner.Spawn(spawnableObject, GetComponent<ResourceController>());
                }
            }
            else
            {
                _nullRefresh = true;
            }
        }
        
        if (_nullRefresh)
        {
            NullRefreshSelectables();
        }
        
        return true;
    }
    
    private bool CheckIfClickWasOnUi(Vector3 mousePosition)
    {
        if (CheckClickOnPanelButtons(mousePosition, _actionPanel))
        {
            return true;
        }
        
        if (CheckClickOnPanelButtons(mousePosition, _stancesPanel))
        {
            return true;
        }
        
        return false;
    }

    private bool CheckClickOnPanelButtons(Vector3 mousePosition, PanelBehaviour panelBehaviour)
    {
        var buttons = panelBehaviour.GetButtons();
        for (var i = 0; i < buttons.Count; i++)
        {
            // The button's transform position is taken as a screen point and converted to world
            // space; subtracting it from the press's world point gives an offset from the button
            // in world units.
            var posToButton = mousePosition - _camera.ScreenToWorldPoint(buttons[i].GetComponent<UnityEngine.UI.Image>().transform.position);
            // That offset is tested against the sprite's local bounds, measured from its pivot.
            if (Contains(buttons[i].GetComponent<UnityEngine.UI.Image>().sprite.bounds, posToButton))
            {    
                return true;
            }
        }
        
        return false;
    }

    private void DisableBoxSelectionRenderer()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _boxSelection.enabled = false;
        }
    }
    
    private void DeleteSelectedObjects(bool all)
    {
        foreach (var selectable in _selectables)
        {
            if (!selectable)
            {
                continue;
            }

            // Destroy is deferred to the end of the frame, so the object still tests as live right
            // after this call.
            Destroy(selectable.gameObject);

            // Without Shift, only the first live member in set order is removed.
            if (!all)
            {
                break;
            }
        }

        if (all)
        {
            // Deleting everything resets the set and the type to None.
            RefreshSelectables();
        }
        else
        {
            NullRefreshSelectables();
        }
    }
    
    private void BoxSelect(float width, float height, Vector2 boxEndOrigin)
    {
        // Centres the box sprite between the press point and the current point; width and height
        // are negative when dragging left or down.
        _boxSelection.gameObject.transform.position = new Vector2(_boxStartOrigin.x + width * .5f, _boxStartOrigin.y + height * .5f);
        _boxSelection.size = new Vector2(width, height);
            
        // OverlapAreaAll takes opposite corners, so the drag direction does not matter.
        SelectHighestTypeOnly(Physics2D.OverlapAreaAll(_boxStartOrigin, boxEndOrigin));
    }

    private void SetBoxStartOrigin()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }
        
        var ray = _camera.ScreenPointToRay(Input.mousePosition);
        _boxStartOrigin = ray.origin;

        _clickOnUi = CheckIfClickWasOnUi(_boxStartOrigin);
    }

    /// <summary>
    /// Objects below the current type are skipped, and a higher type first resets the set to that
    /// type, so only the highest type found survives. E.g. with type A selected and hits A1, B1 (B
    /// above A), A2: A1 is added, B1 clears the set and joins it, and A2 is skipped.
    /// </summary>
    private void SelectHighestTypeOnly(IEnumerable<Collider2D> hits)
    {
        foreach (var hit in hits)
        {
            var selectable = hit.transform.GetComponent<Selectable>();
            if (selectable == null || selectable.Type < _selectableType)
            {
                continue;
            }

            var buildingHealth = selectable.gameObject.GetComponent<BuildingHealth>();
            // Buildings that are still being placed cannot be selected.
            if (buildingHealth != null && buildingHealth.BuildMode)
            {
                continue;
            }

            if (selectable.Type > _selectableType)
            {
                RefreshSelectables(selectable.Type);
            }

            selectable.Select(true);
            _selectables.Add(selectable);
        }
    }

    private void SetSpawnableUnitsToUi()
    {
        // Buttons are always cleared first, so a selection that is not buildings shows none.
        _actionPanel.DestroyButtons();
        if (_selectableType != Selectable.Types.Building)
        {
            return;
        }
        
        // A set, so a unit offered by several buildings gets one button.
        var set = new HashSet<GameObject>();
        foreach (var selectable in _selectables)
        {
            if (!selectable)
            {
                continue;
            }

            var unitSpawner = selectable.GetComponent<UnitSpawner>();
            if (!unitSpawner)
            {
                continue;
            }

            foreach (var spawnableObject in unitSpawner.GetSpawnableUnits())
            {
                set.Add(spawnableObject.GetGameObject());
            }
        }

        _actionPanel.SetButtons(set);
    }
    
    /// <summary>
    /// Drops every destroyed entry; each keeps its own hash code, so only a null test finds them.
    /// </summary>
    private void NullRefreshSelectables()
    {
        _nullRefresh = false;
        _selectables.RemoveWhere(selectable => !selectable);
        // Rebuilt because a removed building may have been the only one offering some unit.
        SetSpawnableUnitsToUi();
    }
    
    private void RefreshSelectables(Selectable.Types type = Selectable.Types.None)
    {
        // The first call only creates the set; later calls deselect live members and swap in a new
        // set instance, which leaves any held reference to the old one intact.
        if (_selectables == null)
        {
            _selectables = new HashSet<Selectable>();
            _selectableType = type;
            return;
        }
        
        foreach (var selectable in _selectables)
        {
            if (selectable)
            {
                selectable.Deselect();
            }
        }

        _selectables = new HashSet<Selectable>();
        _selectableType = type;
    }

    private static bool Contains(Bounds bounds, Vector2 posToButton)
    {
        // Edges count as inside; e.g. bounds with x from -0.5 to 0.5 accept an offset x of 0.5.
        if (bounds.min.x > posToButton.x)
        {
            return false;
        }

        if (bounds.max.x < posToButton.x)
        {
            return false;
        }

        if (bounds.min.y > posToButton.y)
        {
            return false;
        }

        return !(bounds.max.y < posToButton.y);
    }

    private static bool CheckShift()
    {
        return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    }
}
