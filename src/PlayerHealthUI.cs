/*
 * Mirrors a PlayerHealth component into a HealthBar and an HP label. OnEnable resolves unassigned
 * references, subscribes to OnHealthChanged and draws the current values instantly. Each later
 * change sends current divided by max to the bar and writes the label as current/max.
 */
using UnityEngine;
using TMPro;

public class PlayerHealthUI : MonoBehaviour
{
    [SerializeField] private PlayerHealth playerHealth;
    [SerializeField] private HealthBar healthBar;
    [SerializeField] private TextMeshProUGUI hpText;

    private void OnEnable()
    {
        if (playerHealth == null)
        {
            playerHealth = FindFirstObjectByType<PlayerHealth>();
        }

        if (healthBar == null)
        {
            healthBar = GetComponentInChildren<HealthBar>();
        }

        if (hpText == null)
        {
            // Without an assigned label, the first TextMeshProUGUI among this object's children is
            // used.
            hpText = GetComponentInChildren<TextMeshProUGUI>();
        }

        Debug.Log($"PlayerHealthUI: playerHealth={playerHealth != null}, healthBar={healthBar != null}, hpText={hpText != null}");

        if (playerHealth != null)
        {
            playerHealth.OnHealthChanged += UpdateUI;
            UpdateUI(playerHealth.CurrentHP, playerHealth.MaxHP, true);
        }
    }

    private void OnDisable()
    {
        if (playerHealth != null)
        {
            playerHealth.OnHealthChanged -= UpdateUI;
        }
    }

    private void UpdateUI(int current, int max, bool instant = false)
    {
        // A max of 0 gives an empty bar; 45 of 100 HP gives 0.45 and the label 45/100.
        float normalizedValue = max > 0 ? (float)current / max : 0;
        Debug.Log($"PlayerHealthUI.UpdateUI: {current}/{max} = {normalizedValue:F2}, healthBar={healthBar != null}");
        if (healthBar != null)
        {
            healthBar.SetHealth(normalizedValue, instant);
        }
        if (hpText != null)
        {
            hpText.text = $"{current}/{max}";
        }
    }

    // Called by PlayerHealth.OnHealthChanged (guaranteed 2-param event)
    private void UpdateUI(int current, int max)
    {
        UpdateUI(current, max, false);
    }
}
