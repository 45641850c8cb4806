using UnityEngine;

/// <summary>
/// Deals damage to player when they remain in the area.
/// Attach to a trigger collider that covers the danger zone.
/// </summary>
public class DamageZone : MonoBehaviour
{
    [SerializeField] private int damageAmount = 10;
    [SerializeField] private float damageCooldown = 1f; // Damage every X seconds

    /// <summary>
    /// Starts at 0, so no damage lands until Time.time reaches damageCooldown, e.g. the first
    /// second with the default of 1.
    /// </summary>
    private float lastDamageTime;

    private void OnTriggerStay2D(Collider2D other)
    {
        // Check cooldown
        if (Time.time - lastDamageTime < damageCooldown) return;

        PlayerHealth health = other.GetComponent<PlayerHealth>();
        if (health != null)
        {
            health.TakeDamage(damageAmount);
            lastDamageTime = Time.time;
        }
    }
}
