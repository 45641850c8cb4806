using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Loads the scene that example/ builds and plays its frames, as the start does.
/// </summary>
public static class Scene
{
    public static void Load(params string[] settings) =>
        GameScene.Start(settings.Select(s => s.Split('=')).ToDictionary(p => p[0], p => p[1]));

    public static void Play(int frames, params string[] keys)
    {
        var controls = keys.Select(k => (k.EndsWith("Button") ? "<Mouse>/" : "<Keyboard>/") + k).ToArray();
        for (int i = 0; i < frames; i++)
            Engine.Frame(controls);
        Engine.ReleaseAll();
    }

    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static string Text(string name) => Get<TextMeshProUGUI>(name).text;
    public static GameManager Game => GameManager.Instance;
    public static PlayerHealth Player => Get<PlayerHealth>("Player");
    public static BossHealth Boss => Get<BossHealth>("Boss");
    public static MaskAbility Masks => Get<MaskAbility>("Player");

    public static void PlaceNextToBoss(float dx, float dy) =>
        Find("Player").transform.position = Find("Boss").transform.position + new Vector3(dx, dy, 0f);

    public static void KillBoss() => Boss.TakeDamage(Boss.CurrentHP);
}
