/*
 * Gives the renderer's material a color picked at random from RandomColor on Start.
 */
using UnityEngine;

public class BallColored : MonoBehaviour
{
    public Color[] RandomColor;

    void Start()
    {
        Color col = RandomColor[Random.Range(0, RandomColor.Length)];
        Renderer rend = GetComponent<Renderer>();
        if(rend != null)
        {
            rend.material.color = col;
        }
    }
}
