/*
 * Activates the AI's shotgun and destroys a Shotgun2-tagged pickup it touches, unless the AI is
 * dying.
 */
using UnityEngine;

public class PickGrandpa : MonoBehaviour
{
	public AI_Grandpa AI;

	private void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Shotgun2" && !AI.IsDying)
		{
			AI.Shotgun.SetActive(true);
            Destroy(other.gameObject);
        }
    }
}
