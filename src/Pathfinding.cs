/*
 * Finds routes for units over a graph whose edges are platforms and bridges, each with a node at
 * either end. Start caches every PlatformBounds, whose nodes already exist from their Awake.
 * GetTarget picks the first platform that contains the target point, moves the point to that
 * platform's height and searches from the unit's current edge; if no platform contains it, the
 * unit stays on its own edge. The search returns a chain of Path steps from an end node of the
 * start edge to the target point, or null when no route exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pathfinding : MonoBehaviour
{
    private PlatformBounds[] _platformBounds;

    private void Start()
    {
        _platformBounds = FindObjectsOfType<PlatformBounds>();
    }

    private static Path FindPath(NodeConnection start, NodeConnection target, Vector2 startVector2, Vector2 targetLocation)
    {
        // On the same edge the route is a single step straight to the target point.
        if (start == target)
        {
            return new Path(targetLocation, start);
        }
        
        // Each side starts with the other end of the start edge ignored, so the search cannot turn
        // back across that edge.
        var shortestLeftPath = ShortestPath(start.LeftNode, new List<Node>{start.RightNode}, start, target, targetLocation);
        var shortestRightPath = ShortestPath(start.RightNode, new List<Node>{start.LeftNode}, start, target, targetLocation);

        if (shortestLeftPath == null || shortestRightPath == null)
        {
            return shortestLeftPath ?? shortestRightPath;
        }

        // Each total adds the walk from the unit's position to that end. E.g. a unit at x=2 on an
        // edge from x=0 to x=10, with a left route of 8 and a right route of 3, gives 10 against
        // 11, so left wins; a tie picks the right side.
        var leftDistance = Vector2.Distance(startVector2, start.LeftNode.Location) + shortestLeftPath.GetDistanceToTarget();
        var rightDistance = Vector2.Distance(startVector2, start.RightNode.Location) + shortestRightPath.GetDistanceToTarget();

        return leftDistance < rightDistance ? shortestLeftPath : shortestRightPath;
    }
    
    /// <summary>
    /// Depth-first search from startNode over routes that skip nodes in ignoreList, which grows by
    /// one node at each level. It returns a step at startNode linked to the best onward route, or
    /// null when no route reaches the target edge.
    /// </summary>
    private static Path ShortestPath(Node startNode, List<Node> ignoreList, NodeConnection start, NodeConnection target, Vector2 targetLocation)
    {
        var shortestPath = new Path(startNode, start);
        for (var i = 0; i < startNode.NodeConnections.Count; i++)
        {
            var nodeConnection = startNode.NodeConnections[i];
            var otherNode = startNode.GetOppositeNode(nodeConnection);

            // Reaching the target edge ends this node's scan and sets the last leg to the straight
            // distance to the target point, replacing any route chosen earlier.
            if (nodeConnection == target)
            {
                var distance = Vector2.Distance(shortestPath.Target, targetLocation);
                shortestPath.SetNextTarget(new Path(targetLocation, nodeConnection), distance);
                break;
            }

            if (ignoreList.Contains(otherNode))
            {
                continue;
            }
        
            var path = ShortestPath(otherNode, ignoreList.Concat(new [] {startNode}).ToList(), nodeConnection, target, targetLocation);
            if (path == null)
            {
                continue;
            }

            // A candidate's length is the edge to otherNode plus otherNode's onward route; an
            // equal length replaces the current choice.
            var pathDistance = path.GetDistanceToTarget() + nodeConnection.Distance;
            if (shortestPath.GetNextTargetPath() != null && shortestPath.GetDistanceToTarget() < pathDistance)
            {
                continue;
            }

            shortestPath.SetNextTarget(path, nodeConnection.Distance);
        }
        
        return shortestPath.GetNextTargetPath() == null ? null : shortestPath;
    }
    
    public Path GetTarget(Vector2 start, Vector2 target, PlatformBounds platformBounds)
    {
        for (var index = 0; index < _platformBounds.Length; index++)
        {
            if (!_platformBounds[index].Bounds.Contains(target))
            {
                continue;
            }

            // The first platform that contains the target wins; the target keeps its x but takes
            // that platform's y.
            var targetLocation = new Vector2(target.x, _platformBounds[index].transform.position.y);
            return FindPath(platformBounds.NodeConnection, _platformBounds[index].NodeConnection, start, targetLocation);
        }

        // Outside every platform, the unit heads for the matching point on its own platform.
        return GetTargetOnSamePlatform(platformBounds, target.x);
    }
    
    /// <summary>
    /// Works like the overload above but starts from a bridge edge; when no platform contains the
    /// target, the unit goes to one end of the bridge.
    /// </summary>
    public Path GetTarget(Vector2 start, Vector2 target, BridgeBounds bridgeBounds)
    {
        for (var index = 0; index < _platformBounds.Length; index++)
        {
            if (!_platformBounds[index].Bounds.Contains(target))
            {
                continue;
            }

            var targetLocation = new Vector2(target.x, _platformBounds[index].transform.position.y);
            return FindPath(bridgeBounds.NodeConnection, _platformBounds[index].NodeConnection, start, targetLocation);
        }

        return GetTargetOnSamePlatform(bridgeBounds, target.x);
    }

    private static Path GetTargetOnSamePlatform(BridgeBounds bridgeBounds, float targetX)
    {
        // A bridge uses its centre, the middle of its nodes' x, to choose an end, so a target
        // anywhere on the bridge sends the unit to an end node.
        var leftOrRight = (bridgeBounds.LeftNode.Location.x + bridgeBounds.RightNode.Location.x) / 2 > targetX ? bridgeBounds.LeftNode : bridgeBounds.RightNode;
        return new Path(leftOrRight, bridgeBounds.NodeConnection);
    }

    private static Path GetTargetOnSamePlatform(PlatformBounds platformBounds, float targetX)
    {
        // A target beyond an end clamps to that end's node; otherwise the step is a free point at
        // the target x.
        if (platformBounds.Bounds.min.x > targetX)
        {
            return new Path(platformBounds.LeftNode, platformBounds.NodeConnection);
        }

        if (platformBounds.Bounds.max.x < targetX)
        {
            return new Path(platformBounds.RightNode, platformBounds.NodeConnection);
        }

        return new Path(new Vector2(targetX, platformBounds.transform.position.y), platformBounds.NodeConnection);
    }
}
