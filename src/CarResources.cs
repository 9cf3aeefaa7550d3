/*
 * Replaces all four wheel disks in carVisuals with new instances of one prefab. Each new disk
 * takes the old disk's parent, local transform and layer, and then the old disk is destroyed.
 */
using UnityEngine;

public class CarResources : MonoBehaviour
{
    public Material bodyMaterial;
    public CarVisuals carVisuals;

    public void UpdateDisks(Transform prefab)
    {
        carVisuals.MeshFL = SwapDisk(carVisuals.MeshFL, prefab);
        carVisuals.MeshFR = SwapDisk(carVisuals.MeshFR, prefab);
        carVisuals.MeshRL = SwapDisk(carVisuals.MeshRL, prefab);
        carVisuals.MeshRR = SwapDisk(carVisuals.MeshRR, prefab);
    }

    private Transform SwapDisk(Transform oldDisk, Transform prefab)
    {
        // Every call makes its own instance, so each wheel gets a separate object.
        var disk = Instantiate(prefab) as Transform;

        disk.parent = oldDisk.parent;
        disk.localPosition = oldDisk.localPosition;
        disk.localRotation = oldDisk.localRotation;
        disk.localScale = oldDisk.localScale;
        disk.gameObject.layer = oldDisk.gameObject.layer;

        Destroy(oldDisk.gameObject);

        return disk;
    }
}
