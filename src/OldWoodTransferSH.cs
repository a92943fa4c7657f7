/*
 * Switches this object's material to the Standard shader once at start, then removes the script;
 * if there is no Renderer, the script stays and nothing changes.
 */
using UnityEngine;

public class OldWoodTransferSH : MonoBehaviour
{
	private void Start()
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend != null)
		{
			rend.material.shader = Shader.Find("Standard");
			Object.Destroy(GetComponent<OldWoodTransferSH>());
		}
	}
}
