/*
 * Turns a UI Button click into a mask selection on the GameManager. It passes the assigned
 * MaskData when there is one and otherwise the mask index, and does nothing if no GameManager
 * instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskButton : MonoBehaviour
{
    [SerializeField] private MaskData maskData;
    [SerializeField] private int maskIndex;

    private void Start()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    private void OnClick()
    {
        if (GameManager.Instance != null)
        {
            if (maskData != null)
            {
                GameManager.Instance.SelectMask(maskData);
            }
            else
            {
                GameManager.Instance.SelectMask(maskIndex);
            }
        }
    }
}
