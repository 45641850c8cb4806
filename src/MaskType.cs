/// <summary>
/// The order gives MaskRegistry's indices: 0 Ram, 1 Mirror, 2 Leech.
/// </summary>
public enum MaskType
{
    Ram,
    Mirror,
    Leech
}
