/*
 * Copies the inspector building array into a set at Awake, dropping duplicates, and hands out that
 * same set instance, so callers share any changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingGod : MonoBehaviour
{
    [SerializeField] 
    private GameObject[] _buildings;
    
    private HashSet<GameObject> _buildingsSet;

    private void Awake()
    {
        _buildingsSet = new HashSet<GameObject>(_buildings);
    }

    public HashSet<GameObject> GetAllBuildings()
    {
        return _buildingsSet;
    }
}
