using UnityEngine;

/// <summary>
/// Paint, disks and vinyl of the shown car.
/// </summary>
public static class MaterialManager
{
    public static void ChangeColorAnimating(CarResources car, Material material, bool force) { throw new System.NotImplementedException(); }

    public static void ChangeDisk(CarResources car, Transform prefab) { throw new System.NotImplementedException(); }

    public static void ChangeVynil(CarResources car, Texture2D texture) { throw new System.NotImplementedException(); }
}
