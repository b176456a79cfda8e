/*
 * An undirected edge between two nodes that stores their straight-line distance and the game
 * object it belongs to; the constructor registers the edge in both nodes' lists, and Destroy
 * removes it from both.
 */
using UnityEngine;

public class NodeConnection
{
    public readonly Node LeftNode, RightNode;
    public readonly float Distance;
    public readonly GameObject Parent;

    public NodeConnection(Node leftNode, Node rightNode, GameObject parent)
    {
        Parent = parent;
        LeftNode = leftNode;
        RightNode = rightNode;
        Distance = DistanceBetweenNodes(leftNode, rightNode);

        LeftNode.NodeConnections.Add(this);
        RightNode.NodeConnections.Add(this);
    }

    public void Destroy()
    {
        LeftNode.NodeConnections.Remove(this);
        RightNode.NodeConnections.Remove(this);
    }
    
    public Node GetOppositeNode(Node node)
    {
        if (LeftNode == node)
        {
            return RightNode;
        }

        // Returns null when the given node is at neither end.
        return RightNode == node ? LeftNode : null;
    }
    
    private static float DistanceBetweenNodes(Node leftNode, Node rightNode)
    {
        return Vector2.Distance(leftNode.Location, rightNode.Location);
    }
}
