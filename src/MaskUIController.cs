/*
 * Reveals pre-placed HUD mask slots one at a time as masks are collected. Start hides every slot
 * and subscribes to GameManager.OnMaskCollected. Each collection enables the next slot in order,
 * tints its Image by position and advances the counter. OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskUIController : MonoBehaviour
{
    [Header("UI Mask Slots (GameObjects to enable/disable)")]
    [SerializeField] private GameObject[] maskSlots;

    [Header("Colors")]
    [SerializeField] private Color orangeColor = Color.white;
    [SerializeField] private Color blueColor = new Color(0.5f, 0.7f, 1f, 1f);
    [SerializeField] private Color greenColor = new Color(0.2f, 0.8f, 0.2f, 1f);

    /// <summary>
    /// Index of the next slot to reveal; it follows how many masks were collected, not which
    /// MaskType arrived.
    /// </summary>
    private int currentSlot;

    private void Start()
    {
        // Ensure all slots start disabled
        foreach (var slot in maskSlots)
        {
            if (slot != null)
            {
                slot.SetActive(false);
            }
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnMaskCollected += OnMaskCollected;
        }
    }

    private void OnMaskCollected(MaskType mask)
    {
        // When every slot is used, or the entry is null, the collection is ignored and the counter
        // does not advance.
        if (currentSlot < maskSlots.Length && maskSlots[currentSlot] != null)
        {
            maskSlots[currentSlot].SetActive(true);

            // Apply color tint based on slot index
            var image = maskSlots[currentSlot].GetComponent<Image>();
            if (image != null)
            {
                // Slot 0 is orange, slot 1 blue, and every later slot green.
                if (currentSlot == 0) image.color = orangeColor;
                else if (currentSlot == 1) image.color = blueColor;
                else image.color = greenColor;
            }

            Debug.Log($"UI Mask slot {currentSlot + 1} enabled for: {mask}");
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
