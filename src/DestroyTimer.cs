using UnityEngine;

/// <summary>
/// Added at run time to a dropped object; destroys it TimeW seconds later. Start runs after the
/// adder has set TimeW.
/// </summary>
public class DestroyTimer : MonoBehaviour
{
    public float TimeW = 5f;

    private void Start()
    {
        Destroy(gameObject, TimeW);
    }
}
