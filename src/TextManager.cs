/*
 * Hides its own GameObject once a countdown runs out; Add refills the countdown and Stop ends it
 * at once.
 */
using UnityEngine;

public class TextManager : MonoBehaviour
{
    public float TimeF = 5.0f;
    public float Max = 1.7f;
    public float ActualTextAmount = 4f;

    // Update is called once per frame
    void Update()
    {
        // The countdown drains at Max per second: the initial 5 lasts about 2.9 s at 1.7, and a
        // refill to 4 lasts about 2.35 s.
        TimeF -= Time.deltaTime * Max;

        if (TimeF < 0)
        {
            gameObject.SetActive(false);
        }

    }
    public void Add()
    {
        TimeF = ActualTextAmount;
    }

    public void Stop()
    {
        TimeF = 0;

        gameObject.SetActive(false);
    }
}
