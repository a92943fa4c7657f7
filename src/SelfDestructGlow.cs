/*
 * Destroys its own object once the first source of the parent constraint is missing or inactive,
 * clearing IsActive on that source's RainbowGlowCheck first when one is found.
 */
using UnityEngine;
using UnityEngine.Animations;

public class SelfDestructGlow : MonoBehaviour
{
    public ParentConstraint PC;

    private void Update()
    {
        // An unset constraint or one with zero sources skips every check and is destroyed on the
        // first frame.
        if(PC != null)
        {
            if(PC.sourceCount > 0)
            {
                Transform Source = PC.GetSource(0).sourceTransform;
                // While the source is active in the hierarchy, Update returns here and the object
                // survives.
                if(Source != null) { if(Source.gameObject.activeInHierarchy) { return; } }
                if(Source != null)
                {
                    RainbowGlowCheck glowCheck = Source.gameObject.GetComponent<RainbowGlowCheck>();
                    if(glowCheck != null) { glowCheck.IsActive = false; }
                }
            }
        }
        Destroy(this.gameObject);
    }
}
