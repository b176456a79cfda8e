/*
 * Places buildings on platforms under the mouse. Each frame a right click cancels placement: it
 * removes the preview and disables the spawner. Otherwise the first platform containing the cursor
 * receives an inert preview of the current building, which snaps along the platform. A left click
 * on a free spot with at least 25 wood commits the preview and starts a new one. Leaving every
 * platform removes the preview.
 */
using System.Linq;
using UnityEngine;

public class BuildingSpawner : MonoBehaviour {
	private Camera      _camera;
	private GameObject  _currentGo;
	private GameObject  _currentBuilding;
	private BuildingGod _buildingGod;
	private PlatformBounds[] _platformBounds;

	private void Start()
	{
		_buildingGod = FindObjectOfType<BuildingGod>();
		// Starts with the first building BuildingGod lists, so a preview can appear before any
		// button is pressed.
		_currentBuilding = _buildingGod.GetAllBuildings().First();
		_camera = GetComponentInChildren<Camera>();
		_platformBounds = FindObjectsOfType<PlatformBounds>();
	}

	private void Update()
	{
		if (WasBuildingCancelled()) return;
		TransformThePrefabOrBuild();
	}

	private void OnDisable()
	{
		// Disabling, including the right-click cancel, removes any preview left in the scene.
		if (_currentGo)
			DestroyImmediate(_currentGo);
	}

	public void SetCurrentBuilding(GameObject building)
	{
		// Re-enables the spawner, since cancelling disables it and Update would otherwise never
		// run again; the former building's preview goes, so the next one is of the chosen building.
		this.enabled = true;
		if (_currentGo)
			DestroyImmediate(_currentGo);
		_currentBuilding = building;
	}

	private bool WasBuildingCancelled() 
	{
		if (!Input.GetMouseButtonDown(1)) return false;
		DestroyImmediate(_currentGo);
		this.enabled = false;
		return true;
	}

	private void TransformThePrefabOrBuild()
	{
		Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
		// The ray origin's x and y serve as the world point under the cursor; the Vector2
		// conversion drops its z.
		Vector2 pos = ray.origin;

		bool wasIntersectedPlatform = false;
		for (int i = 0; i < _platformBounds.Length; i++)
		{
			Bounds bounds = _platformBounds[i].Bounds;
			if (!bounds.Contains(pos)) continue;
			wasIntersectedPlatform = true;
			
			if (!_currentGo)
			{
				// The preview is created once and parented to the platform it first appears on;
				// later frames only move it.
				_currentGo = Instantiate(_currentBuilding, _platformBounds[i].transform);
				
				// While the object is only a preview, its health stays off and BuildMode stays on.
				_currentGo.GetComponent<BuildingHealth>().enabled = false;
				_currentGo.GetComponent<BuildingHealth>().BuildMode = true;
			}

			// Snaps the house pos to half-unit steps and keeps it inside the platform
			float newPosX = 0.5f * Mathf.Round(2.0f * pos.x);
			// For example, x = 3.3 gives Round(6.6) = 7, so 3.5; on a platform spanning 0 to 3
			// that becomes 2.5, half a unit inside the edge.
			newPosX = Mathf.Clamp(newPosX, _platformBounds[i].Bounds.min.x + 0.5f, _platformBounds[i].Bounds.max.x - 0.5f);
			
			_currentGo.transform.position = new Vector2(
				newPosX,
				_platformBounds[i].transform.position.y
				);
			
			// Returning here and breaking both end the search at the first platform that contains
			// the cursor.
			if (BuildingFailedNoResources(_platformBounds[i])) return;
			break;
		}

		// Outside every platform, an existing preview is destroyed so it does not linger off the
		// platforms.
		if (wasIntersectedPlatform || !_currentGo) return;
		DestroyImmediate(_currentGo);
	}

	/// <summary>
	/// Returns true only when a left click finds a free spot but less than 25 wood; no click, a
	/// blocked spot and a successful build all return false.
	/// </summary>
	private bool BuildingFailedNoResources(PlatformBounds platformBounds)
	{
		if (!Input.GetMouseButtonDown(0)) return false;
		var bounds = _currentGo.GetComponentInChildren<BuildingBounds>();
		CheckIntersectingBounds(platformBounds, bounds, out bool proceed, out bool refresh);
		// The platform's list is refreshed when the scan met a destroyed entry.
		if (refresh) platformBounds.RefreshList();
		if (!proceed) return false;

		if (GetComponent<ResourceController>().WoodResource.Amount < 25)
			return true;

		BuildTheHouse(platformBounds, bounds);
		return false;
	}

	/// <summary>
	/// proceed turns false at the first living building whose bounds overlap the preview's. refresh
	/// turns true for any destroyed entry met before that point, because the loop stops at the
	/// first overlap.
	/// </summary>
	private static void CheckIntersectingBounds(PlatformBounds platformBounds, BuildingBounds bounds, out bool proceed, out bool refresh)
	{
		proceed = true;
		refresh = false;
		var listOfBuildings = platformBounds.GetBuildings();
		for (int i = 0; i < listOfBuildings.Count; i++)
		{
			if (!listOfBuildings[i])
			{
				refresh = true;
				continue;
			}

			if (!listOfBuildings[i].Bounds().Intersects(bounds.Bounds())) continue;
			proceed = false;
			break;
		}
	}

	private void BuildTheHouse(PlatformBounds platformBounds, BuildingBounds bounds)
	{
		// Pays the same 25 wood checked earlier and records the building's bounds on the platform,
		// so later placements are tested against it.
		GetComponent<ResourceController>().WoodResource.ReduceAmount(25);
		platformBounds.GetBuildings().Add(bounds);
		
		_currentGo.GetComponent<BuildingHealth>().enabled = true;
		_currentGo.GetComponent<BuildingHealth>().BuildMode = false;
		_currentGo.transform.SetParent(platformBounds.transform);
		
		// The new preview has no parent, and the placement loop moves it without reparenting it.
		_currentGo = Instantiate(_currentBuilding);
		
		_currentGo.GetComponent<BuildingHealth>().enabled = false;
		_currentGo.GetComponent<BuildingHealth>().BuildMode = true;
	}
}
