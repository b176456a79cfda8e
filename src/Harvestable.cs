/*
 * Marks an object as a harvest source and tells whether it yields food or wood.
 */
using UnityEngine;

public class Harvestable : MonoBehaviour {
	public enum HarvestableResource {
		Food,
		Wood,
	};
	
	[SerializeField] private HarvestableResource _harvestableResource;

	public HarvestableResource GetHarvestableResource()
	{
		return _harvestableResource;
	}
}
