/*
 * Panel of building buttons, one per building from BuildingGod, created in Start; a pressed
 * button's building becomes the BuildingSpawner's current building.
 */
using UnityEngine;

public class StancesPanel : PanelBehaviour {
	[SerializeField] private GameObject _buildingButton;

	private BuildingSpawner _buildingSpawner;

	protected override void Start()
	{
		base.Start();
		_buildingSpawner = FindObjectOfType<BuildingSpawner>();
		// base.Start must run first, since it creates the list Spawn adds to.
		SetButtons(FindObjectOfType<BuildingGod>().GetAllBuildings());
	}

	protected override void Spawn(GameObject spawnableObject)
	{
		var button = Instantiate(_buildingButton, transform);
		button.GetComponent<ButtonBehaviour>().GameObject = spawnableObject;
		Buttons.Add(button);
	}

	public override void SendGameObject(GameObject go)
	{
		_buildingSpawner.SetCurrentBuilding(go);
	}
}
