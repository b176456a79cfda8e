/*
 * Records the two nodes a bridge joins, ordered by x, and the NodeConnection between them, and
 * destroys that connection with the object. The nodes come from the two serialized platforms at
 * Start when both are assigned, or from CreateNodes(start, end) when BridgeConstructor builds a
 * bridge.
 */
using UnityEngine;

public class BridgeBounds : MonoBehaviour
{
	public Node LeftNode
	{
		get;
		private set;
	}

	public Node RightNode
	{
		get;
		private set;
	}

	public NodeConnection NodeConnection
	{
		get;
		set;
	}

	[SerializeField]
	private PlatformBounds _left;

	[SerializeField]
	private PlatformBounds _right;

	private void Start()
	{
		if (_left && _right)
		{
			CreateNodes();
		}
	}

	private void CreateNodes()
	{
		LeftNode = _left.RightNode;
		RightNode = _right.LeftNode;

		NodeConnection = new NodeConnection(LeftNode, RightNode, gameObject);
	}

	public void CreateNodes(Node start, Node end)
	{
		// Keeps the first pair, so a later call cannot rewire an existing bridge.
		if (LeftNode != null && RightNode != null)
		{
			return;
		}

		if (start.Location.x < end.Location.x)
		{
			LeftNode = start;
			RightNode = end;
		}
		else
		{
			LeftNode = end;
			RightNode = start;
		}

		NodeConnection = new NodeConnection(LeftNode, RightNode, gameObject);
	}

	private void OnDestroy()
	{
		NodeConnection?.Destroy();
	}
}
