/*
 * Watches typed keys each frame. When a full code word is entered, it adds 1000 food or wood,
 * raises max population by 10, or quits the application. Each code keeps its own Cheat progress,
 * so all four advance on the same keystrokes.
 */
using UnityEngine;

[RequireComponent(typeof(ResourceController))]
public class CheatController : MonoBehaviour
{
	private Cheat _food;
	private Cheat _wood;
	private Cheat _silver;
	private Cheat _maxPopulation;

	private ResourceController _resourceController;

	private void Start()
	{
		_food = new Cheat("cheese");
		_wood = new Cheat("lumber");
		_silver = new Cheat("silver");
		_maxPopulation = new Cheat("colony2");
		_resourceController = GetComponent<ResourceController>();
	}

	private void Update()
	{
		if(!Input.anyKeyDown)
		{
			return;
		}

		if (_food.Check())
		{
			_resourceController.FoodResource.ForceAddAmount(1000);
		}

		if (_wood.Check())
		{
			_resourceController.WoodResource.ForceAddAmount(1000);
		}

		if (_silver.Check())
		{
			Application.Quit();
		}

		if (_maxPopulation.Check())
		{
			_resourceController.PopulationResource.AddMaxAmount(10);
		}
	}
}
