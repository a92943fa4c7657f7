/*
 * Dresses the object up according to the saved "Holiday" value, set once at startup.
 */
using UnityEngine;

public class TeddyHalloween : MonoBehaviour
{
    public Texture2D TeddyHallo;
    public GameObject Glasses;
    public GameObject March;
    public GameObject Valentine;
    public GameObject BunnyEars;

	void Start ()
    {
        switch (PlayerPrefs.GetInt("Holiday"))
        {
            // Halloween retextures the parent's renderer and hides this object's own mesh, if
            // there is one.
            case 1:
                transform.parent.gameObject.GetComponent<Renderer>().material.mainTexture = TeddyHallo;
                MeshRenderer meshRenderer;
                meshRenderer = transform.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.enabled = false;
                }
                break;
            // Value 2, like any value without a case, such as 0 when the key is absent, leaves
            // everything unchanged.
            case 2:
                break;
            // Values 6 and 7 both show the glasses.
            case 6:
            case 7:
                Glasses.SetActive(true);
                break;
            case 3:
                Valentine.SetActive(true);
                break;
            case 4:
                March.SetActive(true);
                break;
            case 5:
                BunnyEars.SetActive(true);
                break;
        }
	}
}
