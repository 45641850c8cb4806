using UnityEngine;
using System.Collections;

/// <summary>
/// Briefly sets the sprite to flashColor, then restores the colour it had when the flash began.
/// </summary>
public class HitFlash : MonoBehaviour
{
    [SerializeField] private float flashDuration = 0.25f;
    [SerializeField] private Color flashColor = Color.white;
    
    private SpriteRenderer spriteRenderer;
    private Color originalColor;
    private Coroutine flashCoroutine;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Ensure originalColor is always captured
        if (spriteRenderer != null)
        {
            originalColor = spriteRenderer.color;
        }
        Debug.Log($"HitFlash: spriteRenderer={spriteRenderer != null} on {gameObject.name}");
    }

    public void Flash()
    {
        Debug.Log($"HitFlash.Flash() called on {gameObject.name}, spriteRenderer={spriteRenderer != null}");
        if (spriteRenderer == null) return;
        
        if (flashCoroutine != null)
        {
            // Stopping the running flash makes a new hit restart the full duration; the colour is
            // put back first so the new flash doesn't take the flash colour for the original.
            StopCoroutine(flashCoroutine);
            spriteRenderer.color = originalColor;
        }
        
        flashCoroutine = StartCoroutine(DoFlash());
    }

    private IEnumerator DoFlash()
    {
        // Store current color in case it changed
        originalColor = spriteRenderer.color;
        
        // Flash white
        spriteRenderer.color = flashColor;
        Debug.Log($"HitFlash: Flashing {gameObject.name} to {flashColor}");
        
        // Scaled time, so the wait stretches or stops with Time.timeScale.
        yield return new WaitForSeconds(flashDuration);
        
        // Restore
        spriteRenderer.color = originalColor;
        Debug.Log($"HitFlash: Restored {gameObject.name} to {originalColor}");
        // Cleared so the next Flash doesn't stop a coroutine that has already finished.
        flashCoroutine = null;
    }
}
