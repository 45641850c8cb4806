/*
 * Shows a normalized health value as the fill of an Image on the same object and can tint it green
 * or red by a low-health threshold. Awake sets the Image to a left-to-right horizontal fill, so
 * fillAmount alone sets the bar length.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    [SerializeField] private bool useColorTint = true;
    [SerializeField] private Color fullHealthColor = Color.green;
    [SerializeField] private Color lowHealthColor = Color.red;
    [SerializeField] private float lowHealthThreshold = 0.3f;

    private Image fillImage;

    private void Awake()
    {
        fillImage = GetComponent<Image>();
        if (fillImage != null)
        {
            fillImage.type = Image.Type.Filled;
            fillImage.fillMethod = Image.FillMethod.Horizontal;
            fillImage.fillOrigin = (int)Image.OriginHorizontal.Left;
        }
    }

    public void SetHealth(float normalizedValue, bool instant = false)
    {
        // Out-of-range input is clamped, so 1.4 fills the bar fully and -0.2 empties it.
        normalizedValue = Mathf.Clamp01(normalizedValue);

        if (fillImage == null)
        {
            return;
        }

        fillImage.fillAmount = normalizedValue;

        if (useColorTint)
        {
            // The check is inclusive, so at the default threshold of 0.3 the bar is already red.
            if (normalizedValue <= lowHealthThreshold)
            {
                fillImage.color = lowHealthColor;
            }
            else
            {
                fillImage.color = fullHealthColor;
            }
        }

        Debug.Log($"HealthBar: Set fill to {normalizedValue:F2}");
    }
}
