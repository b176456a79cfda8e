/*
 * Lets the player build wood-priced bridges between platform nodes with the mouse while this
 * component is enabled. A fixed pool of segment objects is created once. The first segment follows
 * the cursor until a left click picks a start node; after that, each frame lays the pool from that
 * node toward the cursor as a preview. A second left click on another node checks height, length
 * and price, then copies the segments under a new parent that carries BridgeBounds. Right click
 * cancels a pending bridge, or disables the component when none is pending.
 */
using UnityEngine;

public class BridgeConstructor : MonoBehaviour
{
	/// <summary>
	/// This is the pool size and the longest allowed bridge in segments, and every segment loop is
	/// bounded by it.
	/// </summary>
	[SerializeField]
	private int _bridgeMaxDistance = 15;

	[SerializeField]
	private int _bridgeWoodPrice = 5;

	[SerializeField]
	private GameObject _bridgePrefab;

	/// <summary>
	/// Segments per world unit of horizontal gap; the gap times this, rounded up, gives the segment
	/// index range.
	/// </summary>
	[SerializeField]
	private float _prefabsPerUnit = 4f;

	[SerializeField]
	private float _prefabWidthPercentage = 0.25f;

	/// <summary>
	/// This is the largest vertical step per segment: a steeper bridge is refused on build and
	/// flattened in the preview.
	/// </summary>
	[SerializeField]
	private float _prefabMaxHeightDifference = 0.75f;

	private BridgeSnapPoints[] _bridgeSnapPoints;
	private GameObject[] _bridgeGameObjects;
	private WoodResource _woodResource;
	private GameObject _bridgesParent;

	/// <summary>
	/// Holds the cursor position while previewing, so unchanged frames can be skipped; a successful
	/// build overwrites it with the end node's location.
	/// </summary>
	private Vector2 _endVector2;
	private Camera _camera;
	private Node _startNode;
	/// <summary>
	/// True from the click that picks a start node until the bridge is built, the build is
	/// cancelled or the component is disabled.
	/// </summary>
	private bool _buildingInProcess;
	private int _bridgeCounter;

	private void Awake()
	{
		_bridgesParent = new GameObject("Bridges");
		GameObject bridgePrefabParent = new GameObject("BridgePrefabs");
		bridgePrefabParent.transform.SetParent(_bridgesParent.transform);
		InstantiatePrefabs(bridgePrefabParent.transform);
		// The first segment stays active as a cursor marker even before building starts.
		_bridgeGameObjects[0].SetActive(true);
	}

	private void Start()
	{
		// The ResourceController on this object creates its resources in Awake, so they exist by
		// now.
		_woodResource = GetComponent<ResourceController>().WoodResource;
		_bridgeSnapPoints = FindObjectsOfType<BridgeSnapPoints>();
		_camera = FindObjectOfType<Camera>();
		_buildingInProcess = false;
		_bridgeCounter = 0;
	}

	/// <summary>
	/// Each step ends the frame once it has acted, so only one of disable, start, build, cancel or
	/// preview happens per frame.
	/// </summary>
	private void Update()
	{
		if (WasBuildingDisabled())
		{
			return;
		}

		if (!StartWithBuilding())
		{
			return;
		}

		if (WasBridgeBuilt())
		{
			return;
		}

		if (WasBuildingCancelled())
		{
			return;
		}

		if (!GotNewEndingPosition())
		{
			return;
		}

		PlacePreviewPrefabs();
	}

	private void OnEnable()
	{
		// The first enable comes after Awake but before Start, so the snap points and camera are
		// still null then and those steps are skipped.
		if (_bridgeGameObjects != null)
		{
			_bridgeGameObjects[0].SetActive(true);
		}

		if (_bridgeSnapPoints != null)
		{
			foreach (BridgeSnapPoints bridgeSnapPoints in _bridgeSnapPoints)
			{
				bridgeSnapPoints.Enable();
			}
		}

		if (!_camera)
		{
			return;
		}

		Vector3 origin = _camera.ScreenPointToRay(Input.mousePosition).origin;

		if (_bridgeGameObjects != null)
		{
			_bridgeGameObjects[0].transform.localPosition = new Vector3(origin.x, origin.y, 0f);
		}
	}

	private void OnDisable()
	{
		if (_bridgeSnapPoints != null)
		{
			foreach (BridgeSnapPoints bridgeSnapPoints in _bridgeSnapPoints)
			{
				bridgeSnapPoints.Disable();
			}
		}

		_buildingInProcess = false;
		// Active segments always form a prefix from index 0, so the loop stops at the first
		// inactive or destroyed one.
		for (int i = 0; i < _bridgeMaxDistance; i++)
		{
			if (!_bridgeGameObjects[i])
			{
				break;
			}

			if (!_bridgeGameObjects[i].activeSelf)
			{
				break;
			}

			_bridgeGameObjects[i].SetActive(false);
		}
	}

	private void InstantiatePrefabs(Transform parent)
	{
		_bridgeGameObjects = new GameObject[_bridgeMaxDistance];
		for (int i = 0; i < _bridgeMaxDistance; i++)
		{
			_bridgeGameObjects[i] = Instantiate(_bridgePrefab, parent);
			_bridgeGameObjects[i].SetActive(false);
		}
	}

	private bool WasBuildingDisabled()
	{
		// A right click with no pending bridge turns this component off, which runs OnDisable and
		// hides the pool and the snap points.
		enabled = !(_buildingInProcess == false && Input.GetMouseButtonDown(1));
		return !enabled;
	}

	private bool StartWithBuilding()
	{
		if (_buildingInProcess)
		{
			return true;
		}

		Ray ray = _camera.ScreenPointToRay(Input.mousePosition);

		// The frame that picks a start node still returns false, so previewing begins on the next
		// frame.
		if (!GotStartingNode(ray))
		{
			_bridgeGameObjects[0].transform.localPosition = ray.origin;
		}

		return false;
	}

	private bool GotStartingNode(Ray ray)
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return false;
		}

		RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(ray.origin, ray.direction);

		// If several platforms are hit, the last one in the hit list supplies the start node.
		foreach (RaycastHit2D hit in raycastHit2Ds)
		{
			if (!hit.transform.gameObject.GetComponent<PlatformBounds>())
			{
				continue;
			}

			_startNode = hit.transform.gameObject.GetComponent<PlatformBounds>().GetNode(hit.collider);
			_buildingInProcess = true;
		}

		return _buildingInProcess;
	}

	private bool WasBridgeBuilt()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return false;
		}

		Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(ray.origin, ray.direction);

		// Only the first platform among the hits decides; every rejection returns at once and
		// leaves the bridge pending.
		foreach (RaycastHit2D hit in raycastHit2Ds)
		{
			if (!hit.transform.gameObject.GetComponent<PlatformBounds>())
			{
				continue;
			}

			PlatformBounds platformBounds = hit.transform.gameObject.GetComponent<PlatformBounds>();
			Node endNode = platformBounds.GetNode(hit.collider);

			if (endNode == _startNode)
			{
				return false;
			}

			foreach (NodeConnection nodeConnection in _startNode.NodeConnections)
			{
				if (nodeConnection.LeftNode != endNode && nodeConnection.RightNode != endNode)
				{
					continue;
				}

				return false;
			}

			_endVector2 = endNode.Location;
			// Example: with 4 per unit, start x 0 and end x 2.3, the gap is ceil(9.2)=10, and a
			// rise of 1 gives a step of 0.1 per segment.
			float xDistance = Mathf.Ceil(_prefabsPerUnit * Mathf.Abs(_startNode.Location.x - _endVector2.x));
			Vector2 directionVector = _endVector2 - _startNode.Location;

			directionVector.y /= xDistance;

			if (directionVector.y > _prefabMaxHeightDifference || directionVector.y < -_prefabMaxHeightDifference)
			{
				return false;
			}

			directionVector.x = directionVector.x > 0 ? 1 : directionVector.x < 0 ? -1 : 0;

			if (xDistance > _bridgeMaxDistance)
			{
				return false;
			}

			// Segments 0 through xDistance are placed, so the price covers xDistance+1 segments;
			// 10 gives 55 wood at 5 each.
			int totalPrice = (int)xDistance * _bridgeWoodPrice + _bridgeWoodPrice;

			if (_woodResource.Amount < totalPrice)
			{
				return false;
			}

			_woodResource.ReduceAmount(totalPrice);
			CreateBridge(endNode, xDistance, directionVector);
			// CreateBridge leaves every segment inactive, so the first one is turned back on as
			// the cursor marker.
			_bridgeGameObjects[0].SetActive(true);
			return true;
		}

		return false;
	}

	private void CreateBridge(Node endNode, float xDistance, Vector2 directionVector)
	{
		_buildingInProcess = false;
		// The counter is read after its increment, giving names like BridgeParent, BridgeParent
		// (2) and BridgeParent (3).
		GameObject parent = new GameObject("BridgeParent" + (_bridgeCounter++ == 0 ? string.Empty : (" (" + _bridgeCounter + ")")));
		parent.transform.SetParent(_bridgesParent.transform);
		parent.AddComponent<BridgeBounds>().CreateNodes(_startNode, endNode);
		for (int i = 0; i < _bridgeMaxDistance; i++)
		{
			if (i <= xDistance)
			{
				_bridgeGameObjects[i].SetActive(true);
				_bridgeGameObjects[i].transform.localPosition = _startNode.Location + new Vector2(directionVector.x * i * _prefabWidthPercentage, directionVector.y * i);
				// Each placed pool segment is cloned into the bridge parent and then hidden, so
				// the pool can be reused.
				Instantiate(_bridgeGameObjects[i]).transform.SetParent(parent.transform);
				_bridgeGameObjects[i].SetActive(false);
			}
			else
			{
				if (!_bridgeGameObjects[i].activeSelf)
				{
					break;
				}

				_bridgeGameObjects[i].SetActive(false);
			}
		}
	}

	private bool WasBuildingCancelled()
	{
		if (!Input.GetMouseButtonDown(1))
		{
			return false;
		}

		// The loop starts at 1 so the first segment stays visible as the cursor marker.
		for (int i = 1; i < _bridgeMaxDistance; i++)
		{
			if (!_bridgeGameObjects[i].activeSelf)
			{
				break;
			}

			_bridgeGameObjects[i].SetActive(false);
		}

		_buildingInProcess = false;
		return true;
	}

	private bool GotNewEndingPosition()
	{
		Vector2 worldMousePos = _camera.ScreenToWorldPoint(Input.mousePosition);

		if (worldMousePos == _endVector2)
		{
			return false;
		}

		_endVector2 = worldMousePos;

		return true;
	}

	private void PlacePreviewPrefabs()
	{
		float xDistance = Mathf.Ceil(_prefabsPerUnit * Mathf.Abs(_startNode.Location.x - _endVector2.x));
		Vector2 directionVector = _endVector2 - _startNode.Location;

		directionVector.x = directionVector.x > 0 ? 1 : directionVector.x < 0 ? -1 : 0;
		directionVector.y = Mathf.Clamp(directionVector.y / xDistance, -_prefabMaxHeightDifference, _prefabMaxHeightDifference);

		// Each shown segment must be affordable in total: with 20 wood at 5 each, segments 0 to 3
		// appear, matching a 20-wood build.
		int totalPrice = _bridgeWoodPrice;

		for (int i = 0; i < _bridgeMaxDistance; i++)
		{
			if (i <= xDistance && totalPrice <= _woodResource.Amount)
			{
				totalPrice += _bridgeWoodPrice;
				_bridgeGameObjects[i].SetActive(true);
				_bridgeGameObjects[i].transform.localPosition = _startNode.Location + new Vector2(directionVector.x * i * _prefabWidthPercentage, directionVector.y * i);
			}
			else
			{
				if (!_bridgeGameObjects[i].activeSelf)
				{
					break;
				}

				_bridgeGameObjects[i].SetActive(false);
			}
		}
	}
}
