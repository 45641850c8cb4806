using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerCombat : MonoBehaviour
{
    [Header("Attack Settings")]
    [SerializeField] private int baseAttackDamage = 25;  // Scaled by the damage multiplier
    [SerializeField] private float attackCooldown = 0.6f;
    [SerializeField] private float attackDuration = 0.4f;
    [SerializeField] private float attackRange = 1.5f;

    [Header("References")]
    [SerializeField] private LayerMask bossLayer;

    private float lastAttackTime;
    private SpriteRenderer spriteRenderer;
    private Color originalColor;
    private Animator animator;
    private bool useSecondAttack;
    private MaskAbility maskAbility;
    private PlayerHealth playerHealth;
    private PlayerMovement playerMovement;
    private Vector2 facingDirection = Vector2.right;
    private float damageMultiplier = 1f;

    // Exposed for HUD display: base × damage multiplier
    public int CurrentDamage => Mathf.RoundToInt(baseAttackDamage * damageMultiplier);

    private InputAction attackAction;
    private InputAction moveAction;  // To track facing direction

    /// <summary>
    /// Expected to be set once per round from BossScalingData.GetPlayerDamageMultiplier.
    /// </summary>
    public void SetDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
        Debug.Log($"Player damage multiplier set to {multiplier:F1}x (base: {baseAttackDamage}, current: {CurrentDamage})");
    }

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        if (spriteRenderer) originalColor = spriteRenderer.color;
        maskAbility = GetComponent<MaskAbility>();
        playerHealth = GetComponent<PlayerHealth>();
        playerMovement = GetComponent<PlayerMovement>();

        // Create input actions
        // Space for attack (primary control), K and left click as alternatives
        attackAction = new InputAction("attack", InputActionType.Button);
        attackAction.AddBinding("<Keyboard>/space");
        attackAction.AddBinding("<Keyboard>/k");
        attackAction.AddBinding("<Mouse>/leftButton");
        attackAction.Enable();

        // Track movement direction for attack facing
        moveAction = new InputAction("move", InputActionType.Value);
        moveAction.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
        moveAction.Enable();

        Debug.Log("PlayerCombat: Attack input enabled (Space/Left Click)");
    }

    private void Update()
    {
        // Track facing direction from movement input
        UpdateFacingDirection();

        // Attack input
        if (attackAction.WasPressedThisFrame())
        {
            TryAttack();
        }
    }

    private void UpdateFacingDirection()
    {
        Vector2 moveInput = moveAction.ReadValue<Vector2>();
        if (moveInput != Vector2.zero)
        {
            facingDirection = moveInput.normalized;
        }
    }

    private void TryAttack()
    {
        // Check cooldown
        if (Time.time - lastAttackTime < attackCooldown)
        {
            return;
        }

        lastAttackTime = Time.time;
        StartCoroutine(PerformAttack());
    }

    private IEnumerator PerformAttack()
    {
        Debug.Log("Player: ATTACK!");

        // Disable movement animation updates during the attack
        if (playerMovement != null)
            playerMovement.CanAnimateMovement = false;

        // Play attack animation
        if (animator != null)
        {
            // Alternate between attack variations
            string attackState = useSecondAttack ? "Base Layer.Warrior_Attack2_Blue" : "Base Layer.Warrior_Attack_Blue";
            animator.CrossFade(attackState, 0f);
            // Toggles on each swing, so the animations alternate whether or not the swing hits.
            useSecondAttack = !useSecondAttack;
        }

        // Wait for attack frame (animation plays for a bit)
        yield return new WaitForSeconds(attackDuration);

        // Re-enable animations
        if (playerMovement != null)
            playerMovement.CanAnimateMovement = true;

        // Return to appropriate idle/run based on current input
        if (animator != null)
        {
            // Check if player is trying to move
            bool isMoving = Keyboard.current != null &&
                (Keyboard.current.wKey.isPressed || Keyboard.current.aKey.isPressed ||
                 Keyboard.current.sKey.isPressed || Keyboard.current.dKey.isPressed);

            // Play with no blend, unlike the CrossFade at the start of the swing.
            animator.Play(isMoving ? "Base Layer.Warrior_Run_Blue" : "Base Layer.Warrior_Idle_Blue");
        }

        // Check if boss is in range using dynamic find (boss may have spawned after player)
        var boss = FindFirstObjectByType<BossHealth>();

        if (boss != null)
        {
            float dist = Vector2.Distance(transform.position, boss.transform.position);
            if (dist <= attackRange)
            {
                int damage = CurrentDamage;
                boss.TakeDamage(damage);
                Debug.Log($"Player attacked boss for {damage} damage! (distance: {dist:F1})");

                // Leech mask: Heal 10% of max HP on hit
                if (maskAbility != null && maskAbility.HasMaskType(MaskType.Leech))
                {
                    // With 100 max HP this heals 10 per hit; Heal caps the result at max.
                    int healAmount = Mathf.RoundToInt(playerHealth.MaxHP * 0.1f);
                    playerHealth.Heal(healAmount);
                    Debug.Log($"LEECH: Healed {healAmount} HP on hit!");
                }
            }
            else
            {
                Debug.Log($"Player attack missed - boss too far (distance: {dist:F1}, range: {attackRange})");
            }
        }
        else
        {
            Debug.Log("Player attack missed - no boss found");
        }
    }

    private void OnDestroy()
    {
        attackAction?.Dispose();
        moveAction?.Dispose();
    }

    // Visualize attack range in editor
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Shows the same radius used for the distance check in PerformAttack.
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
}
