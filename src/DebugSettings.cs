/*
 * Holds inspector-set debug toggles on one scene component and exposes them as static properties,
 * so other code can read them without a reference. Each property reports off, or -1 for the mask,
 * unless an instance exists and its master switch is on. Awake registers the first instance and
 * logs the enabled features, and later copies remove themselves.
 */
using UnityEngine;

/// <summary>
/// Central debug configuration. Attach to a GameObject in the scene.
/// Disable these for release builds.
/// </summary>
public class DebugSettings : MonoBehaviour
{
    public static DebugSettings Instance { get; private set; }

    [Header("=== MASTER SWITCH ===")]
    [Tooltip("Disable all debug features for final build")]
    [SerializeField] private bool debugMode = true;

    [Header("=== Debug Features ===")]
    [Tooltip("Allow 1/2/3 keys to instantly equip masks")]
    [SerializeField] private bool debugMaskHotkeys = true;

    [Tooltip("Show verbose debug logs in console")]
    [SerializeField] private bool verboseLogging = true;

    [Tooltip("Player cannot take damage")]
    [SerializeField] private bool playerInvincible;

    [Tooltip("Boss dies in one hit")]
    [SerializeField] private bool oneHitKillBoss;

    [Tooltip("Skip mask selection UI, auto-select Ram mask")]
    [SerializeField] private bool autoSelectMask;

    [Tooltip("Start with a mask already equipped (0=Ram, 1=Mirror, 2=Leech, -1=None)")]
    [SerializeField] private int startWithMask = -1;

    // Computed properties - respect debugMode master switch
    public static bool DEBUG_MODE => Instance != null && Instance.debugMode;
    /// <summary>
    /// DEBUG_MODE is false when Instance is null, so the &amp;&amp; short-circuits before Instance
    /// is dereferenced.
    /// </summary>
    public static bool DebugMaskHotkeys => DEBUG_MODE && Instance.debugMaskHotkeys;
    public static bool VerboseLogging => DEBUG_MODE && Instance.verboseLogging;
    public static bool PlayerInvincible => DEBUG_MODE && Instance.playerInvincible;
    public static bool OneHitKillBoss => DEBUG_MODE && Instance.oneHitKillBoss;
    public static bool AutoSelectMask => DEBUG_MODE && Instance.autoSelectMask;
    /// <summary>
    /// When debug mode is off, this gives -1, the no-mask value.
    /// </summary>
    public static int StartWithMask => DEBUG_MODE ? Instance.startWithMask : -1;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            // This removes only this component, not its GameObject. The return skips the feature
            // logging for the duplicate.
            Destroy(this);
            return;
        }

        if (debugMode)
        {
            Debug.Log("=== DEBUG MODE ENABLED ===");
            if (debugMaskHotkeys) Debug.Log("  - Mask hotkeys: 1/2/3");
            if (playerInvincible) Debug.Log("  - Player invincible");
            if (oneHitKillBoss) Debug.Log("  - One-hit kill boss");
            if (autoSelectMask) Debug.Log("  - Auto-select mask");
            if (startWithMask >= 0) Debug.Log($"  - Start with mask: {startWithMask}");
        }
    }

    private void OnDestroy()
    {
        // A duplicate never became Instance, so this check keeps its destruction from clearing the
        // live one.
        if (Instance == this)
            Instance = null;
    }
}
