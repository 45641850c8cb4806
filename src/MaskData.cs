/*
 * Stores one mask's name, description, icon, type and cooldown as an editor-creatable
 * ScriptableObject asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMaskData", menuName = "Game/Mask Data")]
public class MaskData : ScriptableObject
{
    public string maskName;
    [TextArea]
    public string description;
    public Sprite icon;
    public MaskType maskType;
    public float cooldown;
}
