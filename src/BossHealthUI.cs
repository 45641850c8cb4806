/*
 * Keeps a boss health bar, name label and HP label in step with a BossHealth component. OnEnable
 * fills in any unassigned references from the scene and this object's children, subscribes to
 * OnHealthChanged and draws the current values at once, and OnDisable removes the handler. Each
 * change recomputes the fill fraction for HealthBar.SetHealth and rewrites both labels.
 */
using UnityEngine;
using TMPro;

public class BossHealthUI : MonoBehaviour
{
    [SerializeField] private BossHealth bossHealth;
    [SerializeField] private HealthBar healthBar;
    [SerializeField] private TextMeshProUGUI bossNameText;
    [SerializeField] private TextMeshProUGUI bossHPText;

    /// <summary>
    /// Set only after the handler is added, so OnDisable never removes a handler that was never
    /// added.
    /// </summary>
    private bool isSubscribed;

    /// <summary>
    /// Falls back to round 1 when no GameManager instance exists, so the name lookup still gets a
    /// round.
    /// </summary>
    private string CurrentBossName => BossScalingData.GetBossName(GameManager.Instance?.CurrentRound ?? 1);

    private void OnEnable()
    {
        if (bossHealth == null)
        {
            bossHealth = FindFirstObjectByType<BossHealth>();
        }

        if (healthBar == null)
        {
            healthBar = GetComponentInChildren<HealthBar>();
        }

        // Auto-find text components if not assigned
        if (bossNameText == null || bossHPText == null)
        {
            // Matches by GameObject name and only fills a reference that is still empty, so an
            // assigned one is never replaced.
            var allTexts = GetComponentsInChildren<TextMeshProUGUI>();
            foreach (var text in allTexts)
            {
                if (text.gameObject.name == "BossNameText" && bossNameText == null)
                    bossNameText = text;
                else if (text.gameObject.name == "BossHPText" && bossHPText == null)
                    bossHPText = text;
            }
        }

        Debug.Log($"BossHealthUI: bossHealth={bossHealth != null}, healthBar={healthBar != null}, nameText={bossNameText != null}, hpText={bossHPText != null}");

        if (bossHealth != null)
        {
            bossHealth.OnHealthChanged += UpdateUI;
            isSubscribed = true;
            // Draws the starting state right away instead of waiting for the first health event.
            UpdateUI(bossHealth.CurrentHP, bossHealth.MaxHP, true);
        }
    }

    private void OnDisable()
    {
        if (isSubscribed && bossHealth != null)
        {
            bossHealth.OnHealthChanged -= UpdateUI;
            isSubscribed = false;
        }
    }

    private void UpdateUI(int current, int max, bool instant = false)
    {
        // A max of 0 gives 0 instead of dividing by zero; for example, 250 of 1000 HP gives 0.25.
        float normalizedValue = max > 0 ? (float)current / max : 0;
        Debug.Log($"BossHealthUI.UpdateUI: {current}/{max} = {normalizedValue:F2}");
        if (healthBar != null)
        {
            healthBar.SetHealth(normalizedValue, instant);
        }
        if (bossNameText != null)
        {
            // The name is rewritten on every health change, so it follows the round without its
            // own round event.
            bossNameText.text = CurrentBossName;
        }
        if (bossHPText != null)
        {
            bossHPText.text = $"{current}/{max}";
        }
    }

    // Called by BossHealth.OnHealthChanged (guaranteed 2-param event)
    private void UpdateUI(int current, int max)
    {
        UpdateUI(current, max, false);
    }
}
