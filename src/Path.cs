/*
 * One step of a route, kept as a singly linked list: each Path holds a point to reach, the edge it
 * lies on, and a link to the next step with the distance to it. The total route length is summed
 * recursively along the links.
 */
using UnityEngine;

public class Path
{
    public readonly Node Node;
    public readonly Vector2 Target;
    public readonly NodeConnection NodeConnection;
    
    private Path _nextTargetPath;
    private float _distanceToNextTarget;

    public Path(Node node, NodeConnection nodeConnection)
    {
        Node = node;
        Target = node.Location;
        NodeConnection = nodeConnection;
    }
    
    public Path(Vector2 target, NodeConnection nodeConnection)
    {
        // Node stays null with this constructor, because the target is a free point rather than a
        // vertex.
        Target = target;
        NodeConnection = nodeConnection;
    }

    public Path GetNextTargetPath()
    {
        return _nextTargetPath;
    }
    
    public float GetDistanceToNextTarget()
    {
        return _distanceToNextTarget;
    }

    public float GetDistanceToTarget()
    {
        // The last step counts as zero; e.g. steps A→B of 3 and B→C of 4 give 3 + (4 + 0) = 7 from
        // A.
        return _nextTargetPath == null ? 0 : _distanceToNextTarget + _nextTargetPath.GetDistanceToTarget();
    }

    public void SetNextTarget(Path nextTargetPath)
    {
        _nextTargetPath = nextTargetPath;
        _distanceToNextTarget = Vector2.Distance(Target, nextTargetPath.Target);
    }
    
    public void SetNextTarget(Path nextTargetPath, float distanceToTarget)
    {
        _nextTargetPath = nextTargetPath;
        _distanceToNextTarget = distanceToTarget;
    }
}
