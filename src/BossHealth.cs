/*
 * Holds the boss's hit points, scaled from a base value by a per-round multiplier, and reports
 * each change and the death through events that GameManager and the mask holder subscribe to.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealth : MonoBehaviour
{
    [SerializeField] private int baseMaxHP = 150;
    private int maxHP;
    private int currentHP;
    private float hpMultiplier = 1f;
    private HitFlash hitFlash;

    public event System.Action OnDeath;
    public event System.Action<int, int> OnHealthChanged;

    public int CurrentHP => currentHP;
    public int MaxHP => maxHP;

    private void Start()
    {
        hitFlash = GetComponent<HitFlash>();
        // Default initialization if not set by GameManager
        InitializeHealth();
    }

    public void InitializeHealth(float multiplier = 1f)
    {
        hpMultiplier = multiplier;
        // Example: a base of 150 with multiplier 1.5 gives 225, and current HP is refilled to that
        // value.
        maxHP = Mathf.RoundToInt(baseMaxHP * hpMultiplier);
        currentHP = maxHP;
        OnHealthChanged?.Invoke(currentHP, maxHP);
        Debug.Log($"Boss initialized with {currentHP}/{maxHP} HP");
    }

    public void TakeDamage(int amount)
    {
        // With the debug flag, any hit skips the flash and drops HP straight to zero.
        if (DebugSettings.OneHitKillBoss)
        {
            Debug.Log("Boss one-hit killed (DEBUG)");
            currentHP = 0;
            OnHealthChanged?.Invoke(currentHP, maxHP);
            Die();
            return;
        }

        currentHP -= amount;
        // Clamped so listeners never see negative HP; Die runs on any hit that leaves HP at zero.
        currentHP = Mathf.Max(0, currentHP);
        OnHealthChanged?.Invoke(currentHP, maxHP);
        if (hitFlash != null)
            hitFlash.Flash();
        Debug.Log($"Boss took {amount} damage. HP: {currentHP}/{maxHP}");

        if (currentHP <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        Debug.Log("Boss died!");
        OnDeath?.Invoke();
    }

}
