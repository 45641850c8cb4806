/*
 * Polls a MaskAbility every frame to drive the mask HUD. It shows or hides the no-mask panel when
 * the equipped state changes and shows the mask's name. While the mask is on cooldown it fills an
 * overlay and counts down the seconds; otherwise it clears the overlay and shows READY. Text and
 * fill are written only when they differ from what is already shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CooldownUI : MonoBehaviour
{
    [SerializeField] private MaskAbility maskAbility;
    [SerializeField] private Image cooldownOverlay;
    [SerializeField] private TextMeshProUGUI cooldownText;
    [SerializeField] private TextMeshProUGUI maskNameText;
    [SerializeField] private GameObject noMaskPanel;

    /// <summary>
    /// Starts false, so the panel is first set only when a mask is equipped; until then it keeps
    /// its editor state.
    /// </summary>
    private bool lastHadMask;

    private void Start()
    {
        if (maskAbility == null)
        {
            maskAbility = FindFirstObjectByType<MaskAbility>();
        }

        if (maskNameText == null)
        {
            maskNameText = GetComponentInChildren<TextMeshProUGUI>();
        }
    }

    private void Update()
    {
        if (maskAbility == null) return;

        bool hasMask = maskAbility.HasMask;

        // Toggle mask panel visibility on mask equip/unequip
        if (hasMask != lastHadMask)
        {
            if (noMaskPanel != null)
            {
                noMaskPanel.SetActive(!hasMask);
            }
            lastHadMask = hasMask;
        }

        if (!hasMask)
        {
            if (maskNameText != null && maskNameText.text != "No Mask")
            {
                maskNameText.text = "No Mask";
            }
            // Returning here leaves the cooldown overlay and its text as last drawn while no mask
            // is held.
            return;
        }

        // Update mask name
        if (maskNameText != null && maskAbility.CurrentMask != null)
        {
            string maskName = maskAbility.CurrentMask.maskName;
            if (maskNameText.text != maskName)
            {
                maskNameText.text = maskName;
            }
        }

        // Update cooldown
        if (maskAbility.IsOnCooldown)
        {
            float remaining = maskAbility.CooldownRemaining;
            // IsOnCooldown reads the Ram mask's cooldown whichever mask is active, so the total does too.
            float total = maskAbility.RamMask.cooldown;

            if (cooldownOverlay != null)
            {
                // Fraction of the cooldown still left: 1.5 s remaining of a 3 s total gives a fill
                // of 0.5.
                cooldownOverlay.fillAmount = remaining / total;
            }

            if (cooldownText != null)
            {
                cooldownText.text = $"{remaining:F1}s";
            }
        }
        else
        {
            if (cooldownOverlay != null && cooldownOverlay.fillAmount != 0f)
            {
                cooldownOverlay.fillAmount = 0f;
            }

            if (cooldownText != null && cooldownText.text != "READY")
            {
                cooldownText.text = "READY";
            }
        }
    }
}
