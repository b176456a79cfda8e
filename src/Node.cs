/*
 * A graph vertex at a fixed 2D location; NodeConnection adds edges to its list and removes them,
 * and Node itself never changes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Node
{
    public readonly List<NodeConnection> NodeConnections;
    public readonly Vector2 Location;

    public Node(Vector2 location)
    {
        Location = location;
        NodeConnections = new List<NodeConnection>();
    }

    public Node GetOppositeNode(NodeConnection nodeConnection)
    {
        return nodeConnection.GetOppositeNode(this);
    }
}
