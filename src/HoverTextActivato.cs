/*
 * Shows T while the pointer is over this UI element and hides it on exit; while SecondP is
 * inactive, T is forced off every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverTextActivato : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject T;
    public GameObject SecondP;

    void Update()
    {
        if (SecondP.activeSelf == false)
        {
            T.SetActive(false);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        T.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        T.SetActive(false);
    }
}
