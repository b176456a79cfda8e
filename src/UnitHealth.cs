/*
 * Health for units that also counts them in the population: each unit adds its population weight
 * when created and removes it when destroyed.
 */
using UnityEngine;

public class UnitHealth : Health {
	[SerializeField]         private int  _population = 1;
	private                  bool _tryToAddPopInStart;

	private void Awake()
	{
		// If the population resource does not exist yet at Awake, the addition is retried in
		// Start, which runs after the Awake calls of objects already in the scene.
		if (FindObjectOfType<ResourceController>().PopulationResource != null)
			FindObjectOfType<ResourceController>().PopulationResource.ForceAddAmount(_population);
		else
			_tryToAddPopInStart = true;
	}

	protected override void Start()
	{
		base.Start();
		if (_tryToAddPopInStart)
			FindObjectOfType<ResourceController>().PopulationResource.ForceAddAmount(_population);
	}

	private void OnDestroy()
	{
		// The controller may already be destroyed, so it is checked before the population is
		// reduced.
		if (FindObjectOfType<ResourceController>())
			FindObjectOfType<ResourceController>().PopulationResource.ReduceAmount(_population);
	}

	public int GetPopulation()
	{
		return _population;
	}
}
