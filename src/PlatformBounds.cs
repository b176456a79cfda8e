/*
 * Turns a hidden sprite into a walkable edge. At Awake it records the sprite's world bounds, hides
 * the sprite and builds two nodes at the left and right edges, at the vertical centre, joined by
 * one connection. At Start it gathers child BuildingBounds into a list, which RefreshList prunes
 * of destroyed entries. Two end colliders map a clicked collider to the matching node.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlatformBounds : MonoBehaviour
{
    [SerializeField]
    private Collider2D _leftCollider2D;
    
    [SerializeField]
    private Collider2D _rightCollider2D;

    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    public Bounds Bounds { get; private set; }
    
    public Node LeftNode { get; private set; }
    
    public Node RightNode { get; private set; }
    
    public NodeConnection NodeConnection { get; private set; }
    
    private void Awake()
    {
        Bounds = _spriteRenderer.bounds;

        _spriteRenderer.enabled = false;

        // CreateNodes reads Bounds, so it runs after Bounds is set; other scripts' Start can then
        // rely on the nodes existing.
        CreateNodes();
    }

    private void Start()
    {
        _buildings = GetComponentsInChildren<BuildingBounds>().ToList();
    }

    private void CreateNodes()
    {
        LeftNode = new Node(new Vector2(Bounds.min.x, Bounds.center.y));
        RightNode = new Node(new Vector2(Bounds.max.x, Bounds.center.y));

        NodeConnection = new NodeConnection(LeftNode, RightNode, gameObject);
    }
    
    public List<BuildingBounds> _buildings;
    
    public void RefreshList()
    {
        // Destroyed buildings compare equal to null through Unity's overloaded ==, which this
        // predicate tests.
        _buildings.RemoveAll(item => item == null);
    }

    public List<BuildingBounds> GetBuildings()
    {
        return _buildings;
    }

    public Node GetNode(Collider2D clickedCollider)
    {
        if (clickedCollider == _rightCollider2D)
        {
            return RightNode;
        }

        // Any other collider, including null, gives null.
        return clickedCollider == _leftCollider2D ? LeftNode : null;
    }
}
