/*
 * Copies the Other button's interactable state onto ThisB every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowDisableUI : MonoBehaviour
{
    public Button Other;
    public Button ThisB;

    private void Update()
    {
        ThisB.interactable = Other.interactable;
    }
}
