/*
 * Base for panel buttons: holds the object a button stands for and, on press, passes it to the
 * panel that the subclass assigns.
 */
using UnityEngine;

public class ButtonBehaviour : MonoBehaviour {
	private GameObject _buttonGameObject;
	protected PanelBehaviour PanelBehaviour;

	public GameObject GameObject
	{
		get => _buttonGameObject;
		set
		{
			// Once set, the object cannot be replaced, so the sprite is drawn only for the first
			// object.
			if (_buttonGameObject)
				return;
			_buttonGameObject = value;
			SetImageSprite(value);
		}
	}

	protected virtual void SetImageSprite(GameObject go)
	{
		Debug.Log($"SetImageSprite is undefined in {this}.");
	}

	public void SendGameObject()
	{
		PanelBehaviour.SendGameObject(_buttonGameObject);
	}
}
