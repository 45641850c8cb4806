/*
 * Static helpers, imported by the tests with using static, load and play the scene through
 * GameScene and look up objects and components by name.
 */
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Loads the scene that example/ builds and plays its frames, as the start does.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Each setting is a "name=value" string, such as "oneHitKillBoss=true".
    /// </summary>
    public static void Load(params string[] settings) => GameScene.Start(settings);
    public static void Play(int frames, params string[] keys) => GameScene.Play(frames, keys);

    /// <summary>
    /// First throws InvalidOperationException when no object has the name, and takes the first when
    /// several share it.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static string Text(string name) => Get<TextMeshProUGUI>(name).text;
    public static GameManager Game => GameManager.Instance;
    public static PlayerHealth Player => Get<PlayerHealth>("Player");
    public static BossHealth Boss => Get<BossHealth>("Boss");
    public static MaskAbility Masks => Get<MaskAbility>("Player");

    public static void PlaceNextToBoss(float dx, float dy) =>
        Find("Player").transform.position = Find("Boss").transform.position + new Vector3(dx, dy, 0f);

    /// <summary>
    /// Deals exactly the boss's current HP, enough to bring it to zero.
    /// </summary>
    public static void KillBoss() => Boss.TakeDamage(Boss.CurrentHP);
}
