/*
 * Shows a rainbow glow once the PlayerPrefs key named by ItemColoredPref holds 10. With OnlyParent
 * set, it activates the existing RainbowGlow. Otherwise it spawns a copy and points the copy's
 * first ParentConstraint source at this transform with full weight, so the glow follows the
 * object. IsActive makes this happen only once.
 */
using UnityEngine;
using UnityEngine.Animations;

public class RainbowGlowCheck : MonoBehaviour
{
    public GameObject RainbowGlow;
    public string ItemColoredPref;
    public bool OnlyParent;
    public bool IsActive;

    private void Update()
    {
        if (PlayerPrefs.GetInt(ItemColoredPref) != 10 || IsActive)
            return;

        if (OnlyParent)
        {
            IsActive = true;
            RainbowGlow.SetActive(true);
            return;
        }
        ParentConstraint parentConstraint = Instantiate(RainbowGlow, transform.position, transform.rotation).GetComponent<ParentConstraint>();
        if (parentConstraint != null && parentConstraint.sourceCount > 0)
        {
            ConstraintSource source = parentConstraint.GetSource(0);
            source.sourceTransform = transform;
            source.weight = 1f;
            parentConstraint.SetSource(0, source);
            parentConstraint.constraintActive = true;
            parentConstraint.locked = true;
        }
        IsActive = true;
    }
}
