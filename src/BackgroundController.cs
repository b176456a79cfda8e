/*
 * Caches the world-space edges of this object's sprite once in Awake, so other components such as
 * InputController can read fixed bounds from Start onward.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
	private Bounds Bounds
	{
		get;
		set;
	}

	public float LeftBound
	{
		get;
		private set;
	}

	public float RightBound
	{
		get;
		private set;
	}

	public float BottomBound
	{
		get;
		private set;
	}

	public float TopBound
	{
		get;
		private set;
	}

	private void Awake()
	{
		Bounds = GetComponent<SpriteRenderer>().bounds;
		LeftBound = Bounds.min.x;
		RightBound = Bounds.max.x;
		BottomBound = Bounds.min.y;
		TopBound = Bounds.max.y;
	}
}
