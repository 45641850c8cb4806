/*
 * Drives a boss that repeatedly waits, telegraphs with a colour tint, then charges in a straight
 * line at where the player stood, dealing damage on trigger contact. Start caches components,
 * records the untinted body and mask colours, subscribes to GameManager's round event and launches
 * an endless coroutine that chains idle wait, charge and recovery wait. GameManager pushes
 * per-round speed, damage and timing through SetScaling, and the stored round number picks which
 * tint and mask the telegraph uses. The isAttacking flag is shared by Update, the charge and the
 * trigger handler: it freezes facing during an attack and gates damage.
 */
using UnityEngine;

public class BossAI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform player;
    
    [Header("Charge Attack")]
    [SerializeField] private float chargeSpeed = 12f;
    [SerializeField] private float chargeDuration = 0.4f;
    [SerializeField] private int chargeDamage = 20;
    [Header("Mask Visuals (per round)")]
    [SerializeField] private SpriteRenderer bossMaskRound1;
    [SerializeField] private SpriteRenderer bossMaskRound2;
    [SerializeField] private SpriteRenderer bossMaskRound3;
    [SerializeField] private SpriteRenderer bossMaskRound4;

    [Header("Charge Colors (per round)")]
    [SerializeField] private Color chargeColorRound1 = new Color(1f, 0.4f, 0f, 1f);
    [SerializeField] private Color chargeColorRound2 = new Color(0.4f, 0.6f, 1f, 1f);
    [SerializeField] private Color chargeColorRound3 = new Color(0.2f, 0.8f, 0.2f, 1f);
    [SerializeField] private Color chargeColorRound4 = new Color(0.7f, 0.3f, 1f, 1f);
    
    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rb;
    /// <summary>
    /// These colours are captured in Start, before any tint is applied, so the end of each charge
    /// can put them back.
    /// </summary>
    private Color originalColor;
    private Color originalMaskColor1;
    private Color originalMaskColor2;
    private Color originalMaskColor3;
    private Color originalMaskColor4;
    /// <summary>
    /// True from the start of the telegraph until the charge ends; Update stops turning the sprite
    /// and OnTriggerEnter2D deals damage only while it is set.
    /// </summary>
    private bool isAttacking = false;
    private Collider2D damageCollider;
    /// <summary>
    /// Starts at 1, so the first round works even if this Start runs after GameManager has already
    /// raised the round 1 event.
    /// </summary>
    private int currentRound = 1;
    private Animator animator;

    // Scaling multipliers
    private float speedMultiplier = 1f;
    private float damageMultiplier = 1f;
    /// <summary>
    /// Defaults used until SetScaling is called; each value is read again when it is next needed,
    /// so a change takes effect from the next wait or charge.
    /// </summary>
    private float currentIdleTime = 2f;
    private float currentTelegraphTime = 0.5f;
    private float currentRecoveryTime = 1f;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        damageCollider = GetComponent<Collider2D>();

        animator = GetComponent<Animator>();
        if (spriteRenderer != null)
            originalColor = spriteRenderer.color;
        if (bossMaskRound1 != null)
            originalMaskColor1 = bossMaskRound1.color;
        if (bossMaskRound2 != null)
            originalMaskColor2 = bossMaskRound2.color;
        if (bossMaskRound3 != null)
            originalMaskColor3 = bossMaskRound3.color;
        if (bossMaskRound4 != null)
            originalMaskColor4 = bossMaskRound4.color;

        // Subscribe to game manager for round changes
        if (GameManager.Instance != null)
            GameManager.Instance.OnRoundChanged += OnRoundChanged;

        // Falls back to a tag lookup only when no player was assigned in the Inspector; with no
        // player every charge exits at once.
        if (player == null)
        {
            GameObject playerObj = GameObject.FindWithTag("Player");
            if (playerObj != null)
            {
                player = playerObj.transform;
                Debug.Log("BossAI: Found player");
            }
            else
            {
                Debug.LogWarning("BossAI: Player not found! Make sure Player has 'Player' tag.");
            }
        }

        if (damageCollider != null)
        {
            // The hitbox stays off outside the charge movement, so touching the boss during idle,
            // telegraph or recovery does nothing.
            damageCollider.enabled = false;
        }

        StartCoroutine(BossBehaviorLoop());
        Debug.Log("BossAI: Behavior loop started");
    }

    private void Update()
    {
        // Face the player constantly (but not while charging)
        if (player != null && spriteRenderer != null && !isAttacking)
        {
            // flipX is set when the player's x is smaller than the boss's; for example, a player
            // at -4 and a boss at 0 gives true.
            spriteRenderer.flipX = player.position.x < transform.position.x;
        }
    }

    // Called by GameManager to set difficulty
    public void SetScaling(float speed, float damage, float idle, float telegraph, float recovery)
    {
        // Values are only stored here: the loop reads the timings when it next waits, and the
        // charge reads speed once its telegraph ends and damage on each hit.
        speedMultiplier = speed;
        damageMultiplier = damage;
        currentIdleTime = idle;
        currentTelegraphTime = telegraph;
        currentRecoveryTime = recovery;
        Debug.Log($"Boss timing set: idle={idle:F2}s, telegraph={telegraph:F2}s, recovery={recovery:F2}s");
    }

    private void OnRoundChanged(int round)
    {
        // Only stored; the next telegraph reads it to choose the colour and mask.
        currentRound = round;
        Debug.Log($"BossAI: Round changed to {round}");
    }

    private void OnDestroy()
    {
        if (GameManager.Instance != null)
            GameManager.Instance.OnRoundChanged -= OnRoundChanged;
    }

    private System.Collections.IEnumerator BossBehaviorLoop()
    {
        // Runs for the life of the component; Unity stops it when the object is deactivated or
        // destroyed, as happens when the boss is hidden on victory.
        while (true)
        {
            // Wait, then charge
            yield return new WaitForSeconds(currentIdleTime);
            // Yielding the nested coroutine makes the loop wait for the whole charge, telegraph
            // included, before recovery starts.
            yield return StartCoroutine(ChargeAttack());
            yield return new WaitForSeconds(currentRecoveryTime);
        }
    }

    private System.Collections.IEnumerator ChargeAttack()
    {
        // With no player the charge is skipped without touching isAttacking or colours, and the
        // loop goes straight to recovery.
        if (player == null) yield break;

        isAttacking = true;

        Debug.Log("Boss: TELEGRAPH - Preparing to charge!");

        // Face the player BEFORE the charge
        if (spriteRenderer != null)
            spriteRenderer.flipX = player.position.x < transform.position.x;

        // Calculate charge direction and distance
        Vector2 targetPos = player.position;
        // The target is a snapshot taken before the telegraph, so the boss charges at where the
        // player stood, not where they move during the wait.
        Vector2 currentPos = rb.position;
        Vector2 direction = (targetPos - currentPos).normalized;

        float distanceToTarget = Vector2.Distance(currentPos, targetPos);
        // Example: a player 5 units away gives a 5.5 unit charge, so the boss runs past the
        // player's old spot.
        float chargeDistance = distanceToTarget + 0.5f;  // Add 0.5 units extra distance

        // Tell animator to stop walking and prepare for charge
        if (animator != null)
            animator.SetBool("IsCharging", true);

        // Pick telegraph color based on current round
        Color telegraphColor;
        SpriteRenderer activeMask;
        // Round 1 to 3 each pick their own colour and mask; every other value, such as 4 or 0,
        // takes the round 4 pair.
        if (currentRound == 1)      { telegraphColor = chargeColorRound1; activeMask = bossMaskRound1; }
        else if (currentRound == 2) { telegraphColor = chargeColorRound2; activeMask = bossMaskRound2; }
        else if (currentRound == 3) { telegraphColor = chargeColorRound3; activeMask = bossMaskRound3; }
        else                        { telegraphColor = chargeColorRound4; activeMask = bossMaskRound4; }

        if (spriteRenderer != null)
            spriteRenderer.color = telegraphColor;
        if (activeMask != null)
            activeMask.color = telegraphColor;
        yield return new WaitForSeconds(currentTelegraphTime);

        Debug.Log($"Boss: CHARGING! (distance: {distanceToTarget:F1})");

        // Enable damage hitbox
        if (damageCollider != null)
        {
            damageCollider.enabled = true;
        }

        // Calculate actual speed with multiplier
        float actualSpeed = chargeSpeed * speedMultiplier;

        // Charge - keep moving until we traveled the calculated distance
        float traveled = 0f;

        // Moves a fixed step each physics step until the total reaches the target; for example,
        // speed 12, multiplier 1 and fixedDeltaTime 0.02 give 0.24 per step, so 5.5 units takes 23
        // steps and ends 0.02 past it.
        while (traveled < chargeDistance)
        {
            float frameDistance = actualSpeed * Time.fixedDeltaTime;
            // MovePosition followed by WaitForFixedUpdate advances the body once per physics step,
            // keeping the movement in step with collision handling.
            rb.MovePosition(rb.position + direction * frameDistance);
            traveled += frameDistance;
            yield return new WaitForFixedUpdate();
        }

        // Disable damage hitbox
        if (damageCollider != null)
        {
            damageCollider.enabled = false;
        }

        // Reset animation
        if (animator != null)
        {
            animator.speed = 1f;
            animator.SetBool("IsCharging", false);
        }

        // Reset color
        if (spriteRenderer != null)
            spriteRenderer.color = originalColor;
        // The mask tinted at the telegraph is restored, even if the round changed mid-charge.
        if (activeMask == bossMaskRound1 && bossMaskRound1 != null)
            bossMaskRound1.color = originalMaskColor1;
        else if (activeMask == bossMaskRound2 && bossMaskRound2 != null)
            bossMaskRound2.color = originalMaskColor2;
        else if (activeMask == bossMaskRound3 && bossMaskRound3 != null)
            bossMaskRound3.color = originalMaskColor3;
        else if (activeMask == bossMaskRound4 && bossMaskRound4 != null)
            bossMaskRound4.color = originalMaskColor4;
        
        // Cleared only after the hitbox is off and the colours are restored, so facing and damage
        // rules switch back once the charge is fully over.
        isAttacking = false;

        Debug.Log("Boss: Attack finished, recovering...");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only deal damage during charge
        if (!isAttacking) return;

        // Only the entered collider's own GameObject is searched for PlayerHealth.
        PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
        if (playerHealth != null)
        {
            // RoundToInt rounds halves to even: 20 × 1.125 = 22.5 gives 22, while 20 × 1.5 gives
            // 30.
            int finalDamage = Mathf.RoundToInt(chargeDamage * damageMultiplier);
            // The hit is logged only when TakeDamage returns true.
            if (playerHealth.TakeDamage(finalDamage))
            {
                Debug.Log($"Boss charge hit player for {finalDamage} damage!");
            }
        }
    }
}
