using System;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField] private int maxHP = 100;
    /// <summary>
    /// Serialized for inspector viewing, but Start always overwrites it with maxHP.
    /// </summary>
    [SerializeField] private int currentHP;

    public event Action OnDeath;
    public event Action<int, int> OnHealthChanged; // Current, Max

    private MaskAbility maskAbility;
    private HitFlash hitFlash;

    public int CurrentHP => currentHP;
    public int MaxHP => maxHP;

    private void Start()
    {
        currentHP = maxHP;
        // Tells a health UI enabled before this Start the full value it would otherwise miss.
        OnHealthChanged?.Invoke(currentHP, maxHP);
        maskAbility = GetComponent<MaskAbility>();
        hitFlash = GetComponent<HitFlash>();
    }

    /// <summary>
    /// Damage player. Returns true if damaged, false if invulnerable.
    /// </summary>
    public bool TakeDamage(int amount)
    {
        // Debug: invincibility check
        if (DebugSettings.PlayerInvincible)
        {
            Debug.Log("Damage blocked (DEBUG: Player Invincible)");
            return false;
        }

        // Check mirror invulnerability
        if (maskAbility != null && maskAbility.IsInvulnerable())
        {
            Debug.Log("Damage blocked by Mirror Shield!");
            return false;
        }

        currentHP -= amount;
        // Clamped at 0 so the HUD never shows negative health.
        currentHP = Mathf.Max(0, currentHP);
        OnHealthChanged?.Invoke(currentHP, maxHP);

        if (hitFlash != null)
            hitFlash.Flash();

        Debug.Log($"Player took {amount} damage. HP: {currentHP}/{maxHP}");

        // Not guarded against repeat calls, so each damage taken at 0 HP raises OnDeath again.
        if (currentHP <= 0)
        {
            Die();
        }

        return true;
    }

    /// <summary>
    /// Heal player by amount (capped at max HP)
    /// </summary>
    public void Heal(int amount)
    {
        // No check on sign, so a negative amount would lower HP without the death check in
        // TakeDamage.
        currentHP += amount;
        currentHP = Mathf.Min(currentHP, maxHP);
        OnHealthChanged?.Invoke(currentHP, maxHP);
    }

    /// <summary>
    /// Restore player to full HP (used after mask pickup)
    /// </summary>
    public void HealToFull()
    {
        currentHP = maxHP;
        OnHealthChanged?.Invoke(currentHP, maxHP);
        Debug.Log($"Player healed to full! HP: {currentHP}/{maxHP}");
    }

    private void Die()
    {
        Debug.Log("Player died!");
        OnDeath?.Invoke();
    }
}
