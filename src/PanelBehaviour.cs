/*
 * Base for UI panels: it creates one button per object through the overridable Spawn and relays
 * presses through SendGameObject, and the default versions only log.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelBehaviour : MonoBehaviour {
	protected List<GameObject> Buttons;

	protected virtual void Start()
	{
		// The list is created here, so SetButtons and Spawn need Start to have run first.
		Buttons = new List<GameObject>();
	}

	protected void SetButtons(HashSet<GameObject> spawnableObjects)
	{
		foreach (var spawnableObject in spawnableObjects)
			Spawn(spawnableObject);
	}

	protected virtual void Spawn(GameObject spawnableObject)
	{
		Debug.Log($"Spawn is undefined in {this}.");
	}

	public List<GameObject> GetButtons()
	{
		return Buttons;
	}

	public virtual void SendGameObject(GameObject go)
	{
		Debug.Log($"SendGameObject is undefined in {this}.");
	}
}
