/*
 * Makes a unit gather from the Harvestable it was sent to. Once the unit reaches its movement
 * target inside that harvestable's bounds, one food or wood is added to the shared resource
 * controller per second.
 */
using System;
using UnityEngine;

public class HarvestController : MonoBehaviour {
    private Harvestable                       _harvestable;
    private Harvestable.HarvestableResource   _harvestableResource;
    private ResourceController _resourceController;
    private UnitBehaviour      _unitBehaviour;
    private bool               _harvest;
    private float              _timer;

    private void Start()
    {
        _resourceController = FindObjectOfType<ResourceController>();
        _unitBehaviour      = GetComponent<UnitBehaviour>();
    }

    private void Update()
    {
        if (!_harvestable) return;
        if (_harvest)
        {
            _timer += Time.deltaTime;
            // Subtracting one second instead of resetting keeps the leftover: 1.02 becomes 0.02,
            // so the rate stays at one per second.
            if (!(_timer >= 1.0f)) return;

            _timer--;
            switch (_harvestableResource)
            {
                case Harvestable.HarvestableResource.Food:
                    // AddAmount refuses any addition past the cap, so gathering at the cap adds
                    // nothing.
                    _resourceController.FoodResource.AddAmount(1);
                    break;
                case Harvestable.HarvestableResource.Wood:
                    _resourceController.WoodResource.AddAmount(1);
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }
        else
        {
            // Harvesting starts only when the unit stands exactly on its movement target and that
            // spot lies inside the harvestable's BuildingBounds.
            if (_unitBehaviour.GetTarget() != (Vector2)transform.position) return;

            var bounds = _harvestable.GetComponentInChildren<BuildingBounds>();
            if (bounds.Bounds().Contains(transform.position))
                _harvest = true;
        }
    }

    public void SetHarvestable(Harvestable harvestable)
    {
        // Every new assignment, including null, stops harvesting until the unit arrives again;
        // with null, Update does nothing.
        _harvest = false;
        _harvestable = harvestable;
        if (harvestable)
            _harvestableResource = harvestable.GetHarvestableResource();
    }
}
