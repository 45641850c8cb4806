/*
 * Runs the round flow. A scene-wide singleton finds the player, boss and UI, listens for both
 * deaths, and starts round 1. Each StartRound resets positions, heals the player, and pushes
 * per-round boss HP, speed, damage and timing, plus player damage, from BossScalingData. Beating
 * the boss in rounds 1 to 3 grants a mask through SelectMask, which increments the round and
 * starts the next one. Beating it in round 4 gives Victory and the player's death gives Defeat,
 * both showing the end panel.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can rely on it from their own Start.
    /// </summary>
    public static GameManager Instance { get; private set; }

    public enum GameState { Fighting, MaskSelect, Victory, Defeat }

    [field: Header("Data")]
    public GameState CurrentState { get; private set; }
    /// <summary>
    /// Only SelectMask increases it; it goes back to 1 only when the scene reloads.
    /// </summary>
    public int CurrentRound { get; private set; } = 1;
    public const int MaxRounds = 4;
    /// <summary>
    /// Holds each collected mask type at most once.
    /// </summary>
    public List<MaskType> CollectedMasks { get; private set; } = new List<MaskType>();

    [Header("References")]
    [SerializeField] private PlayerHealth playerHealth;
    [SerializeField] private BossHealth bossHealth;
    [SerializeField] private BossAI bossAI;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject boss;

    [Header("Spawn Points")]
    [SerializeField] private Vector3 playerSpawnPoint = new Vector3(-4.3f, 0f, 0f);
    [SerializeField] private Vector3 bossSpawnPoint = new Vector3(0.37f, 3.64f, 0f);

    [Header("UI Panels")]
    [SerializeField] private GameObject maskSelectPanel;
    [SerializeField] private GameObject endPanel;
    [SerializeField] private TextMeshProUGUI endText;

    public event System.Action<GameState> OnStateChanged;
    public event System.Action<int> OnRoundChanged;
    public event System.Action<MaskType> OnMaskCollected;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second manager destroys its whole GameObject, so any other components on that
            // object go with it.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Auto-find references if not assigned
        if (playerHealth == null)
            playerHealth = FindFirstObjectByType<PlayerHealth>();

        if (bossHealth == null)
            bossHealth = FindFirstObjectByType<BossHealth>();

        if (bossAI == null)
            bossAI = FindFirstObjectByType<BossAI>();

        // The player and boss objects default to the ones carrying the found health components.
        if (player == null && playerHealth != null)
            player = playerHealth.gameObject;

        if (boss == null && bossHealth != null)
            boss = bossHealth.gameObject;

        // Auto-find UI panels by name if not assigned
        if (maskSelectPanel == null)
            maskSelectPanel = GameObject.Find("MaskSelectPanel");

        // GameObject.Find returns only active objects, so the panels must be active at load to be
        // found before they are hidden below.
        if (endPanel == null)
            endPanel = GameObject.Find("EndPanel");

        if (endText == null)
        {
            GameObject endTextObj = GameObject.Find("EndText");
            if (endTextObj != null)
                endText = endTextObj.GetComponent<TextMeshProUGUI>();
        }

        // Subscribe to events
        if (playerHealth != null)
        {
            playerHealth.OnDeath += HandlePlayerDeath;
            Debug.Log("GameManager: PlayerHealth connected");
        }

        if (bossHealth != null)
        {
            bossHealth.OnDeath += HandleBossDefeated;
            Debug.Log("GameManager: BossHealth connected");
        }

        // Hide panels
        if (maskSelectPanel != null)
            maskSelectPanel.SetActive(false);
        if (endPanel != null)
            endPanel.SetActive(false);

        // Runs after the subscriptions, so round 1 goes through the same setup as later rounds.
        StartRound();
    }

    private void StartRound()
    {
        // The state and round events fire before positions and stats are reset, so listeners see
        // the new round number first.
        CurrentState = GameState.Fighting;
        OnStateChanged?.Invoke(CurrentState);
        OnRoundChanged?.Invoke(CurrentRound);

        Debug.Log($"=== ROUND {CurrentRound} START ===");

        if (player != null)
            player.transform.position = playerSpawnPoint;
        
        if (boss != null)
            boss.transform.position = bossSpawnPoint;

        // Heal player to full
        if (playerHealth != null)
        {
            playerHealth.HealToFull();
        }

        // Scale boss HP based on round
        float hpMultiplier = BossScalingData.GetHPMultiplier(CurrentRound);
        float damageMultiplier = BossScalingData.GetDamageMultiplier(CurrentRound);
        float speedMultiplier = BossScalingData.GetSpeedMultiplier(CurrentRound);
        float idleTime = BossScalingData.GetIdleTime(CurrentRound);
        float telegraphTime = BossScalingData.GetTelegraphTime(CurrentRound);
        float recoveryTime = BossScalingData.GetRecoveryTime(CurrentRound);

        if (bossHealth != null)
        {
            // BossHealth.Start also calls InitializeHealth with multiplier 1, so round 1's maximum
            // comes from whichever call runs later.
            bossHealth.InitializeHealth(hpMultiplier);
        }

        if (bossAI != null)
        {
            bossAI.SetScaling(speedMultiplier, damageMultiplier, idleTime, telegraphTime, recoveryTime);
        }

        // Scale player damage each round
        float playerDamageMultiplier = BossScalingData.GetPlayerDamageMultiplier(CurrentRound);
        PlayerCombat combat = player?.GetComponent<PlayerCombat>();
        if (combat != null)
        {
            combat.SetDamageMultiplier(playerDamageMultiplier);
        }

        if (CurrentRound > 1)
        {
            Debug.Log($"Round {CurrentRound} - Boss: HP x{hpMultiplier}, Damage x{damageMultiplier} | Player: Damage x{playerDamageMultiplier}");
        }

        // Setting timeScale to 1 each round keeps scaled waits, such as the boss's WaitForSeconds,
        // at normal speed.
        Time.timeScale = 1f;
    }

    private void HandlePlayerDeath()
    {
        // The guard keeps the state event and end screen from firing twice if the player's death
        // is reported again.
        if (CurrentState == GameState.Defeat)
            return;

        CurrentState = GameState.Defeat;
        OnStateChanged?.Invoke(CurrentState);
        Debug.Log("=== DEFEAT ===");
        ShowEndScreen("DEFEAT");
    }

    private void HandleBossDefeated()
    {
        // Only a death during Fighting counts, so boss deaths after Victory or Defeat are ignored.
        if (CurrentState != GameState.Fighting)
            return;

        if (CurrentRound < MaxRounds)
        {
            // Grant the mask for the round we just beat, then advance
            int maskIndex = CurrentRound - 1;
            Debug.Log($"=== BOSS DEFEATED - AUTO-GRANTING MASK {maskIndex} (Round {CurrentRound} boss) ===");
            // Example: beating round 1 grants mask index 0, then SelectMask moves CurrentRound to
            // 2 and starts that round.
            SelectMask(maskIndex);
        }
        else
        {
            // The state is set first, so later boss deaths fail the Fighting check.
            CurrentState = GameState.Victory;
            OnStateChanged?.Invoke(CurrentState);

            // Hide the defeated boss
            if (boss != null)
                boss.SetActive(false);

            Debug.Log("=== VICTORY ===");
            ShowEndScreen("VICTORY!");
        }
    }

    // Called directly by mask selection buttons
    public void SelectMask(int maskIndex)
    {
        // If the registry returns null for the index, the round still advances, so a missing mask
        // never stalls progress.
        MaskData mask = MaskRegistry.GetMask(maskIndex);
        if (mask != null)
        {
            SelectMask(mask);
        }
        else
        {
            Debug.LogWarning($"No mask found for index: {maskIndex}");
            // Fallback: just start next round
            if (maskSelectPanel != null)
                maskSelectPanel.SetActive(false);
            CurrentRound++;
            StartRound();
        }
    }

    public void SelectMask(MaskData maskData)
    {
        Debug.Log($"Selected mask: {maskData.maskName}");

        // If the player or its MaskAbility is missing, the mask is not applied but the round still
        // advances.
        MaskAbility ability = player?.GetComponent<MaskAbility>();
        if (ability != null)
        {
            ability.SetMask(maskData);
        }

        if (maskSelectPanel != null)
            maskSelectPanel.SetActive(false);

        // Both overloads end the same way: the panel is hidden, the round is incremented and the
        // next round starts.
        CurrentRound++;
        StartRound();
    }

    // Called when boss drops a mask after defeat
    public void CollectMask(MaskType maskType)
    {
        // The event fires only for a newly added type, so duplicates are silent.
        if (!CollectedMasks.Contains(maskType))
        {
            CollectedMasks.Add(maskType);
            OnMaskCollected?.Invoke(maskType);
            Debug.Log($"Mask collected: {maskType}");
        }
    }

    private void ShowEndScreen(string message)
    {
        // Either UI piece may be missing; each one is updated only if it was found.
        if (endPanel != null)
            endPanel.SetActive(true);

        if (endText != null)
            endText.text = message;
    }

    // Called by Restart button
    public void RestartGame()
    {
        // timeScale is global and survives a scene load, so it is reset before the current scene
        // is reloaded by its build index.
        Time.timeScale = 1f;
        UnityEngine.SceneManagement.SceneManager.LoadScene(
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
