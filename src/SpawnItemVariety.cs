using UnityEngine;
public class SpawnItemVariety : MonoBehaviour
{
    public Transform[] RepositionSpots;
    void Start()
    {
        // With variety on (any value other than 1) the object moves to a random spot; with it off
        // (1), to spot 0.
        int spotIndex = Random.Range(0, RepositionSpots.Length);
        transform.position = RepositionSpots[spotIndex].position;
        transform.rotation = RepositionSpots[spotIndex].rotation;
        // Destroy is deferred to the end of the frame, so the lines below still run.
        Destroy(GetComponent<SpawnItemVariety>());
        if (PlayerPrefs.GetInt("VARIETYOFF") == 1 && RepositionSpots.Length != 0) { transform.position = RepositionSpots[0].position; transform.rotation = RepositionSpots[0].rotation; }
        Destroy(GetComponent<SpawnItemVariety>());
    }
}
