/*
 * Unless the Holiday pref is 1 it removes itself; otherwise it sets material M's main texture to
 * Halloween for every renderer sharing M.
 */
using UnityEngine;

public class ObjectsHalloween : MonoBehaviour
{
    public Texture2D Halloween;
    public Material M;

    void Start()
    {
        if (PlayerPrefs.GetInt("Holiday") != 1)
        {
            Destroy(GetComponent<ObjectsHalloween>());
            return;
        }
         
            M.mainTexture = Halloween;
        
    }
}
