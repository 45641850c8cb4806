/*
 * Shows collected masks on the player by enabling up to three pre-placed sprite slots in
 * collection order. Start subscribes to GameManager.OnMaskCollected and hides the slots. Each
 * collection picks the slot for the current count, enables it, tints the second slot blue and the
 * third green, and then advances the count.
 */
using UnityEngine;

public class PlayerMaskDisplay : MonoBehaviour
{
    [Header("Mask Slots (pre-placed in editor, disabled by default)")]
    [SerializeField] private GameObject maskSlot1;
    [SerializeField] private GameObject maskSlot2;
    [SerializeField] private GameObject maskSlot3;

    [Header("Tint Colors")]
    [SerializeField] private Color blueTint = new Color(0.5f, 0.7f, 1f, 1f);
    [SerializeField] private Color greenTint = new Color(0.2f, 0.8f, 0.2f, 1f);

    private int currentSlot;

    private void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnMaskCollected += OnMaskCollected;
        }

        // Disable all mask visuals at start
        if (maskSlot1 != null) maskSlot1.SetActive(false);
        if (maskSlot2 != null) maskSlot2.SetActive(false);
        if (maskSlot3 != null) maskSlot3.SetActive(false);
    }

    private void OnMaskCollected(MaskType mask)
    {
        // Find next available slot
        GameObject targetSlot = null;
        // From the third collection on, the third slot is the target every time, and once the
        // count passes 2 no tint is applied.
        if (currentSlot == 0) targetSlot = maskSlot1;
        else if (currentSlot == 1) targetSlot = maskSlot2;
        else targetSlot = maskSlot3;

        // A missing slot reference leaves the count unchanged, so the next collection targets the
        // same slot again.
        if (targetSlot != null)
        {
            targetSlot.SetActive(true);

            // Apply tint based on slot
            var spriteRenderer = targetSlot.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                if (currentSlot == 1) spriteRenderer.color = blueTint;
                else if (currentSlot == 2) spriteRenderer.color = greenTint;
                // Slot 1 keeps original orange
            }

            Debug.Log($"Player mask slot {currentSlot + 1} enabled for: {mask}");
            currentSlot++;
        }
    }

    private void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnMaskCollected -= OnMaskCollected;
        }
    }
}
