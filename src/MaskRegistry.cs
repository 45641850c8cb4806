/*
 * Builds three mask definitions in code the first time any lookup runs, then serves them by array
 * index or by mask type. Each public entry checks the shared array for null and fills it before
 * reading, so callers need no separate setup call. A lookup by an index outside 0 to 2, or by a
 * type not among the three, returns null.
 */
using UnityEngine;

public static class MaskRegistry
{
    private static MaskData[] masks;

    public static MaskData[] AllMasks
    {
        get
        {
            if (masks == null)
                InitializeMasks();
            return masks;
        }
    }

    public static MaskData GetMask(int index)
    {
        if (masks == null)
            InitializeMasks();

        if (index >= 0 && index < masks.Length)
            return masks[index];
        return null;
    }

    public static MaskData GetMask(MaskType type)
    {
        if (masks == null)
            InitializeMasks();

        // Returns the first match in array order; the three entries have distinct types, so at
        // most one can match.
        foreach (var mask in masks)
        {
            if (mask.maskType == type)
                return mask;
        }
        return null;
    }

    private static void InitializeMasks()
    {
        masks = new MaskData[3];

        // Ram mask
        masks[0] = ScriptableObject.CreateInstance<MaskData>();
        masks[0].maskName = "Ram Mask";
        masks[0].description = "Dash forward and damage on contact";
        masks[0].maskType = MaskType.Ram;
        masks[0].cooldown = 3f;

        // Mirror mask
        masks[1] = ScriptableObject.CreateInstance<MaskData>();
        masks[1].maskName = "Mirror Mask";
        masks[1].description = "Become invulnerable for 1.5 seconds";
        masks[1].maskType = MaskType.Mirror;
        masks[1].cooldown = 5f;

        // Leech mask
        masks[2] = ScriptableObject.CreateInstance<MaskData>();
        masks[2].maskName = "Leech Mask";
        masks[2].description = "Heal 10% HP on each hit";
        masks[2].maskType = MaskType.Leech;
        masks[2].cooldown = 0f;
    }
}
