/*
 * Writes both dropdowns' selected indexes into the text label on a button press, or an error when
 * the placeholder dropdown's value is negative, meaning nothing is selected.
 */
using UnityEngine;
using TMPro;
public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;


    public void OnButtonClick()
    {
        text.text = dropdownWithPlaceholder.value < 0 ? "Error: Please make a selection" : "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString();
    }
}
