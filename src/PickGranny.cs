/*
 * Arms the granny AI with a crossbow or spray on touching the pickup of that name, unless dying,
 * then destroys the pickup.
 */
using UnityEngine;

public class PickGranny : MonoBehaviour
{
	public AI_Granny AI;

    private void OnTriggerStay(Collider other)
    {
        // GrannyWP 1 allows only the crossbow and 2 only the spray; a missing key reads 0, so
        // neither is taken.
        if (other.gameObject.name == "Crossbow" && PlayerPrefs.GetInt("GrannyWP") == 1 && !AI.IsDying)
        {
	        AI.Crossbow.SetActive(true);
            Destroy(other.gameObject);
        }

        if (other.gameObject.name == "PepperSpray" && PlayerPrefs.GetInt("GrannyWP") == 2 && !AI.IsDying)
        {
	        AI.Spray.SetActive(true);
            Destroy(other.gameObject);
        }
    }
}
