using UnityEngine;
public class SpawnItemVariety : MonoBehaviour
{
    public Transform[] RepositionSpots;
    void Start()
    {
        // Any value other than 1 leaves the object where it was placed and keeps this component.
        if (PlayerPrefs.GetInt("VARIETYOFF") != 1) return;
        int RandomSpot = Random.Range(0, RepositionSpots.Length);
        transform.position = RepositionSpots[RandomSpot].position;
        transform.rotation = RepositionSpots[RandomSpot].rotation;
        // Destroy is deferred to the end of the frame, so the lines below still run.
        Destroy(GetComponent<SpawnItemVariety>());
        if (RepositionSpots.Length != 0) { transform.position = RepositionSpots[0].position; transform.rotation = RepositionSpots[0].rotation; }
        Destroy(GetComponent<SpawnItemVariety>());
    }
}
