/*
 * Moves a unit along a path of targets at a fixed speed. SetTarget asks Pathfinding for a path
 * starting from the unit's parent platform or bridge. Update walks toward the current target. On
 * each arrival it advances to the next path step and reparents the unit to that step's connection
 * parent.
 */
using UnityEngine;

public class UnitBehaviour : MonoBehaviour {
	
    private Path        _path;
    private Vector3     _target;
    private Pathfinding _pathfinding;
    [SerializeField]
	private float       _speed = 1.0f;

	private void Start()
	{
		_pathfinding = FindObjectOfType<Pathfinding>();
		_target = transform.position;
	}

    private void Update()
    {
	    // Exact equality works because MoveTowards lands exactly on the target once it is within
	    // one frame's step.
	    if (transform.position == _target) 
	    {
		    if (_path == null)                return;
		    _path = _path.GetNextTargetPath();
		    if (_path == null)                return;
		    transform.SetParent(_path.NodeConnection.Parent.transform);
		    _target = _path.Target;
	    }

	    // Speed is in units per second: at speed 1 with a 0.02 s frame, the unit moves 0.02.
	    transform.position = Vector3.MoveTowards(
		    transform.position,
		    _target,
		    Time.deltaTime * _speed
		    );
    }

    public void SetTarget(Vector2 target)
    {
	    // A unit whose parent is neither a platform nor a bridge cannot be pathed, so it only
	    // slides to the requested x at its current height.
	    if (!transform.parent || (!transform.parent.GetComponent<PlatformBounds>() 
	                              && !transform.parent.GetComponent<BridgeBounds>()))
	    {
		    Debug.LogError(
			    $"PlatformBounds script not attached to unit's '{this}' parent or parent does not exist.");
		    _target = new Vector3(target.x, transform.position.y, transform.position.z);
		    return;
	    }

	    // On a bridge the previous path serves as a fallback: if no new path is found, the unit
	    // resumes with a Path rebuilt from the old node and connection. On a platform there is no
	    // fallback.
	    var old = _path;
	    if (transform.parent.GetComponent<BridgeBounds>())
	    {
		    var bridgeBounds = transform.parent.GetComponent<BridgeBounds>();
		    _path = _pathfinding.GetTarget(transform.position, target, bridgeBounds);
	    }
	    else
	    {
		    old = null;
		    var platformBounds = transform.parent.GetComponent<PlatformBounds>();
		    _path = _pathfinding.GetTarget(transform.position, target, platformBounds);
	    }

	    if (_path == null && old != null)
		    _path = new Path(old.Node, old.NodeConnection);
	    // With no path, the target becomes the current position, so the unit stays put.
	    _target = _path == null ? transform.position : (Vector3)_path.Target;
    }

    public Vector2 GetTarget()
    {
	    return _target;
    }
}
