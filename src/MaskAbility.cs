using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Handles mask collection and the single active ability. Ram is the only activatable mask; Mirror
/// and Leech change how it behaves or act passively.
/// </summary>
public class MaskAbility : MonoBehaviour
{
    [Header("Ram Dash Settings (combined ability)")]
    [SerializeField] private float ramDashSpeed = 15f;
    [SerializeField] private float ramDashDuration = 0.3f;
    [SerializeField] private int ramDamage = 30;

    [Header("Mirror Combo (invincibility after dash)")]
    [SerializeField] private float mirrorInvincibilityDuration = 4f;

    /// <summary>
    /// Stays a valid index while collectedMasks is non-empty, because masks are only ever added and
    /// it is set to the newest one.
    /// </summary>
    private int activeMaskIndex = 0;  // Which collected mask is currently active
    private float lastAbilityTime;
    private bool isUsingAbility;
    private Rigidbody2D rb;
    private PlayerHealth playerHealth;
    private SpriteRenderer spriteRenderer;
    private Color originalColor;
    private Animator animator;
    private bool isInvulnerable;
    private Coroutine invincibilityCoroutine;

    private InputAction abilityAction;
    private InputAction moveAction;
    private InputAction cycleMaskAction;  // Tab to cycle active mask
    private InputAction debugMask1Action;
    private InputAction debugMask2Action;
    private InputAction debugMask3Action;

    private List<MaskData> collectedMasks = new List<MaskData>();

    // Get the currently active mask
    private MaskData currentMask => collectedMasks.Count > 0 ? collectedMasks[activeMaskIndex] : null;
    public MaskData CurrentMask => currentMask;
    public List<MaskData> CollectedMasks => collectedMasks;
    public bool HasMask => collectedMasks.Count > 0;
    public bool HasMaskType(MaskType type) => collectedMasks.Exists(m => m.maskType == type);

    // Ram mask for cooldown checking
    public MaskData RamMask => collectedMasks.Find(m => m.maskType == MaskType.Ram);

    /// <summary>
    /// Cooldown is always read from the Ram mask, whichever mask is currently active.
    /// </summary>
    public bool IsOnCooldown => RamMask != null && (Time.time - lastAbilityTime < RamMask.cooldown);
    /// <summary>
    /// Clamped at 0 so the HUD never shows a negative time.
    /// </summary>
    public float CooldownRemaining => RamMask != null ? Mathf.Max(0, RamMask.cooldown - (Time.time - lastAbilityTime)) : 0;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        playerHealth = GetComponent<PlayerHealth>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        if (spriteRenderer) originalColor = spriteRenderer.color;

        // Create input actions (Shift, J or right-click for the ability)
        abilityAction = new InputAction("ability", InputActionType.Button);
        // Each component builds its own actions, so WASD here is bound separately from the same
        // keys in PlayerCombat.
        abilityAction.AddBinding("<Keyboard>/leftShift");
        abilityAction.AddBinding("<Keyboard>/rightShift");
        abilityAction.AddBinding("<Keyboard>/j");          // Alternative key
        abilityAction.AddBinding("<Mouse>/rightButton");
        abilityAction.Enable();

        moveAction = new InputAction("move", InputActionType.Value);
        moveAction.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        moveAction.Enable();

        // Mask cycling and debug keys
        cycleMaskAction = new InputAction("cycleMask", InputActionType.Button);
        cycleMaskAction.AddBinding("<Keyboard>/tab");
        cycleMaskAction.Enable();

        debugMask1Action = new InputAction("debugMask1", InputActionType.Button);
        debugMask1Action.AddBinding("<Keyboard>/1");
        debugMask1Action.Enable();

        debugMask2Action = new InputAction("debugMask2", InputActionType.Button);
        debugMask2Action.AddBinding("<Keyboard>/2");
        debugMask2Action.Enable();

        debugMask3Action = new InputAction("debugMask3", InputActionType.Button);
        debugMask3Action.AddBinding("<Keyboard>/3");
        debugMask3Action.Enable();

        // Listen for boss death
        var boss = FindFirstObjectByType<BossHealth>();
        if (boss != null)
            boss.OnDeath += OnBossDeath;

        Debug.Log("MaskAbility: Shift/RMB for ability, Tab to cycle masks, Debug keys 1/2/3");

        // Debug: give player a mask at start
        if (DebugSettings.StartWithMask >= 0)
        {
            var mask = MaskRegistry.GetMask(DebugSettings.StartWithMask);
            if (mask != null)
            {
                AddMask(mask);
                Debug.Log($"DEBUG: Started with {mask.maskName}");
            }
        }
    }

    // Legacy method for compatibility
    public void SetMask(MaskData mask)
    {
        AddMask(mask);
    }

    public void AddMask(MaskData mask)
    {
        if (mask == null)
            return;

        // Check if player already has this type of mask
        if (collectedMasks.Exists(m => m.maskType == mask.maskType))
        {
            Debug.Log($"Mask already collected: {mask.maskName}");
            return;
        }

        collectedMasks.Add(mask);
        activeMaskIndex = collectedMasks.Count - 1;  // Switch to newly collected mask
        // Sending the last use far into the past makes the ability ready as soon as any mask is
        // added.
        lastAbilityTime = -999f;
        Debug.Log($"Mask collected: {mask.maskName} (Total: {collectedMasks.Count})");
    }

    private void CycleMask()
    {
        if (collectedMasks.Count <= 1)
            return;

        // Skip Leech mask - it's passive, not activatable
        int startIndex = activeMaskIndex;
        // Stops when it comes back to the starting index, so a list holding only Leech masks
        // cannot loop forever.
        do
        {
            activeMaskIndex = (activeMaskIndex + 1) % collectedMasks.Count;
        } while (collectedMasks[activeMaskIndex].maskType == MaskType.Leech && activeMaskIndex != startIndex);

        Debug.Log($"Switched to mask: {currentMask.maskName}");
    }

    private void Update()
    {
        // Check mask cycling
        if (cycleMaskAction.WasPressedThisFrame() && collectedMasks.Count > 1)
        {
            CycleMask();
        }

        // DEBUG: Number keys to add masks
        if (DebugSettings.DebugMaskHotkeys)
        {
            if (debugMask1Action.WasPressedThisFrame())
            {
                var mask = MaskRegistry.GetMask(0);
                AddMask(mask);
                // Sync with GameManager
                if (mask != null && GameManager.Instance != null)
                    GameManager.Instance.CollectMask(mask.maskType);
            }
            if (debugMask2Action.WasPressedThisFrame())
            {
                var mask = MaskRegistry.GetMask(1);
                AddMask(mask);
                if (mask != null && GameManager.Instance != null)
                    GameManager.Instance.CollectMask(mask.maskType);
            }
            if (debugMask3Action.WasPressedThisFrame())
            {
                var mask = MaskRegistry.GetMask(2);
                AddMask(mask);
                if (mask != null && GameManager.Instance != null)
                    GameManager.Instance.CollectMask(mask.maskType);
            }
        }

        if (currentMask == null)
            return;

        // Blocks new input while a dash is running so two RamDash coroutines cannot overlap.
        if (isUsingAbility)
            return;

        if (abilityAction.WasPressedThisFrame())
        {
            if (DebugSettings.VerboseLogging)
            {
                Debug.Log($"Ability triggered! Mask: {currentMask.maskName}, Type: {currentMask.maskType}");
            }
            TryUseAbility();
        }
    }

    private void TryUseAbility()
    {
        // Ram mask is the main combat ability
        if (!HasMaskType(MaskType.Ram))
        {
            Debug.Log("No Ram mask - no active ability");
            return;
        }

        // Check cooldown
        if (IsOnCooldown)
        {
            Debug.Log($"Ability on cooldown: {CooldownRemaining:F1}s remaining");
            return;
        }

        // Time is recorded before the coroutine starts, so the cooldown runs from when the dash
        // begins.
        lastAbilityTime = Time.time;
        StartCoroutine(RamDash());
    }

    private IEnumerator RamDash()
    {
        isUsingAbility = true;

        // Check if player has Mirror mask - combo: invincibility after ram dash
        bool hasMirrorCombo = HasMaskType(MaskType.Mirror);
        if (hasMirrorCombo)
        {
            // Invulnerability begins at the start of the dash and lasts until
            // ExtendedInvincibility ends; an earlier dash's wait is stopped so it can't end it early.
            if (invincibilityCoroutine != null)
                StopCoroutine(invincibilityCoroutine);
            isInvulnerable = true;
            Debug.Log("RAM DASH with MIRROR COMBO - invulnerable!");
        }

        // Disable character movement and movement animations during the dash
        var playerMovement = GetComponent<PlayerMovement>();
        if (playerMovement != null)
        {
            playerMovement.CanMove = false;
            playerMovement.CanAnimateMovement = false;
        }

        // Use actual movement input (what player is holding) instead of character's facing direction
        // This ensures dash goes where player intends, not reversed
        Vector2 dashDirection = GetMoveDirection();
        Debug.Log($"RAM DASH! Direction: {dashDirection}");
        if (dashDirection == Vector2.zero)
        {
            // With no movement input the dash always goes right, whichever way the sprite faces.
            dashDirection = Vector2.right; // Default direction
        }

        if (animator)
        {
            animator.CrossFade("Base Layer.Warrior_Guard_Blue", 0f);
        }

        if (spriteRenderer)
            spriteRenderer.color = hasMirrorCombo ? new Color(0.7f, 0.3f, 1f) : new Color(1f, 0.5f, 0f); // Purple for combo, orange for ram

        float elapsed = 0f;
        bool hasHit = false;

        // Travel distance is roughly speed × duration, 15 × 0.3 = 4.5 units, but it can overshoot
        // by one frame.
        while (elapsed < ramDashDuration)
        {
            // Move using transform instead of Rigidbody to preserve animator control
            transform.Translate(dashDirection * ramDashSpeed * Time.deltaTime);

            // Check for hit during dash
            if (!hasHit)
            {
                var boss = FindFirstObjectByType<BossHealth>();
                if (boss != null)
                {
                    float dist = Vector2.Distance(transform.position, boss.transform.position);
                    // Uses a fixed 1.5 unit radius, independent of attackRange in PlayerCombat.
                    if (dist <= 1.5f) // Ram hits if close enough
                    {
                        boss.TakeDamage(ramDamage);
                        Debug.Log($"Ram dash hit boss for {ramDamage} damage!");
                        hasHit = true;
                    }
                }
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        // Restore visual state
        if (spriteRenderer)
            spriteRenderer.color = originalColor;

        if (animator)
        {
            animator.CrossFade("Base Layer.Warrior_Idle_Blue", 0f);
        }

        // Re-enable character movement
        if (playerMovement != null)
        {
            playerMovement.CanMove = true;
            playerMovement.CanAnimateMovement = true;
        }

        isUsingAbility = false;

        // Extended invincibility after dash (Mirror combo)
        if (hasMirrorCombo)
        {
            // Starts after isUsingAbility is cleared, so the player can dash again while still
            // invulnerable once the cooldown allows it.
            invincibilityCoroutine = StartCoroutine(ExtendedInvincibility());
        }
    }

    private IEnumerator ExtendedInvincibility()
    {
        if (spriteRenderer)
            spriteRenderer.color = new Color(0.5f, 0.5f, 1f, 0.8f); // Blue tint for mirror invincibility

        Debug.Log($"Mirror invincibility active for {mirrorInvincibilityDuration}s");
        yield return new WaitForSeconds(mirrorInvincibilityDuration);

        isInvulnerable = false;
        if (spriteRenderer)
            spriteRenderer.color = originalColor;

        Debug.Log("Mirror invincibility ended");
    }

    public bool IsInvulnerable()
    {
        return isInvulnerable;
    }

    private void OnBossDeath()
    {
        // Masks are kept after boss death - don't clear them
    }

    private Vector2 GetMoveDirection()
    {
        // Get direction player is trying to move/face
        Vector2 moveInput = moveAction.ReadValue<Vector2>();
        if (moveInput != Vector2.zero)
        {
            return moveInput.normalized;
        }
        // Returning zero rather than a facing vector leaves the fallback direction to RamDash.
        return Vector2.zero; // No fallback - caller handles empty direction
    }

    private void OnDestroy()
    {
        abilityAction?.Dispose();
        moveAction?.Dispose();
        cycleMaskAction?.Dispose();
        debugMask1Action?.Dispose();
        debugMask2Action?.Dispose();
        debugMask3Action?.Dispose();

        var boss = FindFirstObjectByType<BossHealth>();
        if (boss != null)
            boss.OnDeath -= OnBossDeath;
    }
}
