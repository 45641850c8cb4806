/*
 * Shows the boss mask for each round. When the boss dies, it hides the current round's mask and
 * hands that round's mask type to GameManager's collection. It tracks the round through
 * GameManager's round event and listens to BossHealth.OnDeath on the same object. Start shows only
 * the round 1 mask; later rounds switch on their own mask without hiding earlier ones, and each is
 * hidden as its boss dies. Round 4 has a visual but no drop type.
 */
using UnityEngine;

public class BossMaskHolder : MonoBehaviour
{
    [Header("Round 1 Mask (Orange)")]
    [SerializeField] private GameObject maskVisualRound1;

    [Header("Round 2 Mask (Blue)")]
    [SerializeField] private GameObject maskVisualRound2;

    [Header("Round 3 Mask (Green)")]
    [SerializeField] private GameObject maskVisualRound3;

    [Header("Round 4 Mask (Purple - Final Boss, no drop)")]
    [SerializeField] private GameObject maskVisualRound4;

    [SerializeField] private MaskType maskTypeRound1;
    /// <summary>
    /// Round 1's type has no initializer, so it holds the enum's default value unless it is set in
    /// the Inspector.
    /// </summary>
    [SerializeField] private MaskType maskTypeRound2 = MaskType.Mirror;
    [SerializeField] private MaskType maskTypeRound3 = MaskType.Leech;

    private BossHealth bossHealth;
    private int currentRound = 1;

    private void Start()
    {
        bossHealth = GetComponent<BossHealth>();

        if (bossHealth != null)
        {
            bossHealth.OnDeath += OnBossDeath;
        }

        if (GameManager.Instance != null)
            GameManager.Instance.OnRoundChanged += OnRoundChanged;

        // Start with Round 1 mask visible
        if (maskVisualRound1 != null)
            maskVisualRound1.SetActive(true);
        if (maskVisualRound2 != null)
            maskVisualRound2.SetActive(false);
        if (maskVisualRound3 != null)
            maskVisualRound3.SetActive(false);
        if (maskVisualRound4 != null)
            maskVisualRound4.SetActive(false);
    }

    private void OnRoundChanged(int round)
    {
        currentRound = round;

        // Round 1 needs no branch because Start already shows its mask.
        if (round == 2)
        {
            if (maskVisualRound2 != null)
                maskVisualRound2.SetActive(true);
            Debug.Log("Boss: Blue mask enabled for Round 2");
        }
        else if (round == 3)
        {
            if (maskVisualRound3 != null)
                maskVisualRound3.SetActive(true);
            Debug.Log("Boss: Green mask enabled for Round 3");
        }
        else if (round == 4)
        {
            if (maskVisualRound4 != null)
                maskVisualRound4.SetActive(true);
            Debug.Log("Boss: Purple mask enabled for Round 4 (Final Boss)");
        }
    }

    private void OnBossDeath()
    {
        GameObject activeMask = null;
        // Nullable, so round 4 or any unlisted round leaves it empty and nothing is collected.
        MaskType? dropType = null;

        if (currentRound == 1)
        {
            activeMask = maskVisualRound1;
            dropType = maskTypeRound1;
        }
        else if (currentRound == 2)
        {
            activeMask = maskVisualRound2;
            dropType = maskTypeRound2;
        }
        else if (currentRound == 3)
        {
            activeMask = maskVisualRound3;
            dropType = maskTypeRound3;
        }
        else if (currentRound == 4)
        {
            // Round 4 is final boss - no mask drop
            activeMask = maskVisualRound4;
        }

        // Rounds outside 1 to 4 leave activeMask null, so nothing is hidden.
        if (activeMask != null)
        {
            activeMask.SetActive(false);
            Debug.Log($"Boss mask hidden (Round {currentRound})");
        }

        if (dropType.HasValue && GameManager.Instance != null)
        {
            // CollectMask ignores a type that is already in the list.
            GameManager.Instance.CollectMask(dropType.Value);
        }
    }

    private void OnDestroy()
    {
        if (bossHealth != null)
        {
            bossHealth.OnDeath -= OnBossDeath;
        }

        if (GameManager.Instance != null)
            GameManager.Instance.OnRoundChanged -= OnRoundChanged;
    }
}
