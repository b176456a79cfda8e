/*
 * Spawns units from an inspector list of SpawnableObject entries. A spawn first checks for room
 * under the population cap and for enough wood and food, then pays the price. It then instantiates
 * the prefab under this object, placed relative to it, and moves it to this object's parent while
 * keeping that world position, so the unit becomes a sibling. The GameObject overload finds the
 * matching entry by prefab reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSpawner: MonoBehaviour
{
    [SerializeField]
    private List<SpawnableObject> _spawnableGameObjects;

    public List<SpawnableObject> GetSpawnableUnits()
    {
        return _spawnableGameObjects;
    }

    public void Spawn(SpawnableObject so, ResourceController rc)
    {
        if (!CheckResources(so.GetPricePair(), so.GetGameObject().GetComponent<UnitHealth>().GetPopulation(), rc))
        {
            return;
        }
        
        var go = Instantiate(so.GetGameObject(), transform);
        go.transform.SetParent(transform.parent);
    }

    public void Spawn(GameObject spawnableGo, ResourceController rc)
    {
        for (var i = 0; i < _spawnableGameObjects.Count; i++)
        {
            if (_spawnableGameObjects[i].GetGameObject() != spawnableGo)
            {
                continue;
            }
            
            Spawn(_spawnableGameObjects[i], rc);
            // Only the first matching entry spawns, and an unlisted prefab spawns nothing.
            break;
        }
    }

    private static bool CheckResources(Pair<int, int> pair, int population, ResourceController rc)
    {
        if (!rc.PopulationResource.CanAddAmount(population))
        {
            return false;
        }
        if (rc.WoodResource.Amount < pair.PWood || rc.FoodResource.Amount < pair.PFood)
        {
            return false;
        }
        // Resources are reduced only after every check passes, so a failed check costs nothing.
        rc.WoodResource.ReduceAmount(pair.PWood);
        rc.FoodResource.ReduceAmount(pair.PFood);

        return true;
    }
}
