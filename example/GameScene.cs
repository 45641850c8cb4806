/*
 * Builds the game's scene in code and drives it for a host program. Start turns the "name=value"
 * arguments into a dictionary, registers Build as scene 0 and boots the engine, which runs Build
 * while the scene loads, so scripts wake only once every object and field is in place. Build
 * attaches built-in components through AddBody, AddBar and Child, and fills serialized fields by
 * name with Set, including DebugSettings fields from the arguments. Play then runs frames with
 * controls held as Input System paths and releases them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, made from the real scripts as Unity makes it from the scene file; the order
/// of the objects is the order of Awake and Start.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Registers the scene as build index 0 with these DebugSettings fields, given as "name=value",
    /// and loads it.
    /// </summary>
    public static void Start(params string[] settings)
    {
        // Each argument splits at its first '=' only, so "name=a=b" gives the value "a=b"; one
        // without '=' gets an empty value, and a name given twice makes ToDictionary throw.
        var debugSettings = settings.Select(arg => arg.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : "");
        // The lambda captures the dictionary, so Build reads it when the engine loads scene 0,
        // which Boot does at the end of its first frame.
        Engine.RegisterScene(0, () => Build(debugSettings));
        Engine.Boot(0);
    }

    /// <summary>
    /// Runs frames with these keys held, such as "w" or "rightButton", then lets go of them.
    /// </summary>
    public static void Play(int frames, params string[] keys)
    {
        // Names ending in "Button" become mouse controls and the rest keyboard keys: "rightButton"
        // gives "<Mouse>/rightButton" and "w" gives "<Keyboard>/w". The same set is held on every
        // frame, so only the first frame sees these keys as newly pressed.
        var controls = keys.Select(key => (key.EndsWith("Button") ? "<Mouse>/" : "<Keyboard>/") + key).ToArray();
        for (int i = 0; i < frames; i++)
            Engine.Frame(controls);
        // Clearing the held set means the next Play counts its keys as pressed again, even when
        // they are the same keys.
        Engine.ReleaseAll();
    }

    /// <summary>
    /// Runs while the scene is loading, so each added script is only queued for Awake; fields
    /// filled with Set here are therefore in place before any Awake or OnEnable reads them.
    /// </summary>
    public static void Build(IDictionary<string, string> debugSettings)
    {
        var debug = new GameObject("DebugSettings").AddComponent<DebugSettings>();
        foreach (var setting in debugSettings)
            Set(debug, setting.Key, setting.Value);

        var player = new GameObject("Player") { tag = "Player" };
        AddBody(player);
        player.AddComponent<PlayerHealth>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<PlayerCombat>();
        player.AddComponent<MaskAbility>();
        player.AddComponent<HitFlash>();
        var display = player.AddComponent<PlayerMaskDisplay>();
        for (int i = 1; i <= 3; i++)
            Set(display, "maskSlot" + i, Child(player, "PlayerMaskSlot" + i).AddComponent<SpriteRenderer>().gameObject);

        var boss = new GameObject("Boss");
        AddBody(boss);
        boss.AddComponent<BossHealth>();
        var bossAI = boss.AddComponent<BossAI>();
        var maskHolder = boss.AddComponent<BossMaskHolder>();
        boss.AddComponent<HitFlash>();
        // Each boss mask is one object referenced twice: the holder gets its GameObject as
        // maskVisualRoundN and the AI gets its SpriteRenderer as bossMaskRoundN, for N from 1 to
        // 4.
        for (int i = 1; i <= 4; i++)
        {
            var mask = Child(boss, "BossMask" + i).AddComponent<SpriteRenderer>();
            Set(maskHolder, "maskVisualRound" + i, mask.gameObject);
            Set(bossAI, "bossMaskRound" + i, mask);
        }

        new GameObject("GameManager").AddComponent<GameManager>();

        var zone = new GameObject("DamageZone");
        zone.transform.position = new Vector3(-4.3f, -3f, 0f);
        // A trigger circle of radius 1 at (-4.3, -3); since the bodies have radius 0.5, any body
        // whose centre comes within 1.5 of this point overlaps it.
        zone.AddComponent<Collider2D>().radius = 1f;
        zone.AddComponent<DamageZone>();

        var playerHUD = new GameObject("PlayerHUD");
        playerHUD.AddComponent<PlayerHealthUI>();
        AddBar(playerHUD);
        Child(playerHUD, "PlayerHPText").AddComponent<TextMeshProUGUI>();

        var bossHUD = new GameObject("BossHUD");
        bossHUD.AddComponent<BossHealthUI>();
        AddBar(bossHUD);
        Child(bossHUD, "BossNameText").AddComponent<TextMeshProUGUI>();
        Child(bossHUD, "BossHPText").AddComponent<TextMeshProUGUI>();

        var roundText = new GameObject("RoundText");
        roundText.AddComponent<TextMeshProUGUI>();
        roundText.AddComponent<RoundUI>();

        var cooldownHUD = new GameObject("CooldownHUD");
        var cooldown = cooldownHUD.AddComponent<CooldownUI>();
        Set(cooldown, "maskNameText", Child(cooldownHUD, "MaskNameText").AddComponent<TextMeshProUGUI>());
        Set(cooldown, "cooldownText", Child(cooldownHUD, "CooldownText").AddComponent<TextMeshProUGUI>());
        Set(cooldown, "cooldownOverlay", Child(cooldownHUD, "CooldownOverlay").AddComponent<Image>());
        Set(cooldown, "noMaskPanel", Child(cooldownHUD, "NoMaskPanel"));

        var maskHUD = new GameObject("MaskHUD");
        var maskUI = maskHUD.AddComponent<MaskUIController>();
        var slots = new GameObject[3];
        for (int i = 0; i < 3; i++)
            slots[i] = Child(maskHUD, "MaskIcon" + (i + 1)).AddComponent<Image>().gameObject;
        Set(maskUI, "maskSlots", slots);

        var maskSelect = new GameObject("MaskSelectPanel");
        string[] buttons = { "RamButton", "MirrorButton", "LeechButton" };
        for (int i = 0; i < 3; i++)
        {
            var button = Child(maskSelect, buttons[i]);
            button.AddComponent<Button>();
            // The index is the button's position, 0 to 2, in the same order as MaskType; it is
            // passed as an int, so Set stores it without conversion.
            Set(button.AddComponent<MaskButton>(), "maskIndex", i);
        }

        var endPanel = new GameObject("EndPanel");
        Child(endPanel, "EndText").AddComponent<TextMeshProUGUI>();
        var restart = Child(endPanel, "RestartButton");
        restart.AddComponent<Button>();
        restart.AddComponent<RestartButton>();
    }

    private static void AddBody(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().radius = 0.5f;
        go.AddComponent<Animator>();
    }

    private static void AddBar(GameObject hud)
    {
        var bar = Child(hud, "HealthBar");
        bar.AddComponent<Image>();
        bar.AddComponent<HealthBar>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Sets a serialized field by name, as Unity does from the scene file.
    private static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are looked up, so a public field or a misspelt name
        // throws here. A string value is converted to the field's type with the invariant culture,
        // so "0.5" parses as a half on any locale; any other value must already fit the field, or
        // SetValue throws.
        FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
            ?? throw new ArgumentException($"{target.GetType().Name} has no field {field}");
        if (value is string text)
            value = Convert.ChangeType(text, info.FieldType, CultureInfo.InvariantCulture);
        info.SetValue(target, value);
    }
}
