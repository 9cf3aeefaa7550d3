using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Paint, disks and vinyl of a car.
/// </summary>
public static class MaterialManager
{
    /// <summary>
    /// Seconds a paint change takes unless forced.
    /// </summary>
    public const float ColorChangeTime = 0.5f;

    public static void ChangeColorAnimating(CarResources car, Material material, bool force)
    {
        if (force)
        {
            car.bodyMaterial.color = material.color;
        }
        else
        {
            HOTween.To(car.bodyMaterial, ColorChangeTime, new TweenParms().Prop("color", material.color));
        }
    }

    public static void ChangeDisk(CarResources car, Transform prefab)
    {
        car.UpdateDisks(prefab);
    }

    public static void ChangeVynil(CarResources car, Texture2D texture)
    {
        car.bodyMaterial.mainTexture = texture;
    }
}
