/*
 * Creates the wood, food and population resources in Awake, so components that read them in Start,
 * such as BridgeConstructor, find them ready.
 */
using UnityEngine;

public class ResourceController : MonoBehaviour
{
	public WoodResource WoodResource;
	public FoodResource FoodResource;
	public PopulationResource PopulationResource;

	private void Awake()
	{
		WoodResource = new WoodResource(100, 10000);
		FoodResource = new FoodResource(150, 10000);
		PopulationResource = new PopulationResource(0, 5);
	}
}
