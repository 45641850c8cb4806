/*
 * Shows the current round as "Round N" in a text label and keeps it current through
 * GameManager.OnRoundChanged.
 */
using UnityEngine;
using TMPro;

public class RoundUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI roundText;

    /// <summary>
    /// Guards against adding the handler twice, since both Start and OnEnable call TrySubscribe.
    /// </summary>
    private bool isSubscribed;

    private void Awake()
    {
        if (roundText == null)
        {
            roundText = GetComponent<TextMeshProUGUI>();
        }
    }

    private void Start()
    {
        // If GameManager.Instance was null during OnEnable, this second attempt subscribes once
        // the instance exists at Start.
        TrySubscribe();
    }

    private void OnEnable()
    {
        TrySubscribe();
    }

    private void TrySubscribe()
    {
        if (isSubscribed) return;

        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnRoundChanged += UpdateRound;
            isSubscribed = true;
            // Draws the round right away so the label is correct before the next change event.
            UpdateRound(GameManager.Instance.CurrentRound);
            Debug.Log($"RoundUI: Subscribed, current round = {GameManager.Instance.CurrentRound}");
        }
    }

    private void OnDisable()
    {
        if (isSubscribed && GameManager.Instance != null)
        {
            GameManager.Instance.OnRoundChanged -= UpdateRound;
            isSubscribed = false;
        }
    }

    private void UpdateRound(int round)
    {
        Debug.Log($"RoundUI: UpdateRound({round})");
        if (roundText != null)
        {
            roundText.text = $"Round {round}";
        }
    }
}
