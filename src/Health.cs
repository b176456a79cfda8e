/*
 * Tracks hit points and destroys the object when damage would bring them to zero or below.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	[SerializeField] private float _currentHealth;
	[SerializeField] private float _health = 10.0f;

	protected virtual void Start()
	{
		// A current health left at zero starts at the full value instead.
		if (Mathf.Approximately(_currentHealth, 0.0f))
			_currentHealth = _health;
	}

	public void Damage(float amount)
	{
		// With 3 health, 3 damage destroys the object, while 2 damage leaves 1.
		if (_currentHealth - amount > 0.0f)
			_currentHealth -= amount;
		else
			Destroy(gameObject);
	}

	public void Heal(float amount)
	{
		if (amount <= 0.0f) return;
		_currentHealth += amount;
	}

	public void UpgradeHealth(float amount)
	{
		_health += amount;
		_currentHealth += amount;
	}
}
