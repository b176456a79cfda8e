/*
 * A building's health that raises the population cap by its population at Start and lowers it
 * again when destroyed, unless BuildMode is set.
 */
using UnityEngine;

public class BuildingHealth : Health
{
    [SerializeField]
    private int _population = 5;

    public bool BuildMode { get; set; }

    protected override void Start()
    {
        base.Start();
        BuildMode = false;
        FindObjectOfType<ResourceController>().PopulationResource.AddMaxAmount(_population);
    }

    private void OnDestroy()
    {
        // The controller lookup is null-checked, and the reduction is skipped when none is found.
        if (!BuildMode && FindObjectOfType<ResourceController>() != null)
        {
            FindObjectOfType<ResourceController>().PopulationResource.ReduceMaxAmount(_population);
        }
    }
}
