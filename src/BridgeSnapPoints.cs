/*
 * Shows or hides a platform's two snap-point markers; they start hidden, and BridgeConstructor
 * shows them while it is enabled.
 */
using UnityEngine;

public class BridgeSnapPoints : MonoBehaviour
{
	[SerializeField]
	private GameObject _leftSnapPoint;

	[SerializeField]
	private GameObject _rightSnapPoint;

	private void Start()
	{
		Disable();
	}

	public void Enable()
	{
		SetEnabled(true);
	}

	public void Disable()
	{
		SetEnabled(false);
	}

	private void SetEnabled(bool value)
	{
		_leftSnapPoint.SetActive(value);
		_rightSnapPoint.SetActive(value);
	}
}
