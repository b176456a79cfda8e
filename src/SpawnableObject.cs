/*
 * Holds a spawnable's wood and food price, copied from the serialized base values in Start, along
 * with the GameObject it produces; Pair bundles the two prices.
 */
using UnityEngine;


public class SpawnableObject : MonoBehaviour {
	[SerializeField] private int        _baseWood;
	[SerializeField] private int        _baseFood;
	[SerializeField] private GameObject _gameObject;
	private                  int        _currentWood;
	private                  int        _currentFood;

	private void Start()
	{
		_currentWood = _baseWood;
		_currentFood = _baseFood;
	}

	/// <summary>
	/// Prices read before Start are zero, because the current values are copied only then.
	/// </summary>
	public Pair<int, int> GetPricePair()
	{
		return new Pair<int, int>(_currentWood, _currentFood);
	}

	public GameObject GetGameObject()
	{
		return _gameObject;
	}
}

/// <summary>
/// Read-only pair that only code in the same assembly can construct; wood comes first, then food.
/// </summary>
public class Pair<TWood, TFood> {
	internal Pair(TWood wood, TFood food)
	{
		PWood = wood;
		PFood = food;
	}

	public TWood PWood { get; private set; }
	public TFood PFood { get; private set; }
}
