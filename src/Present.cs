/*
 * Fades a gift out and then removes it once UnwrapGift has started the unwrap effects and sound.
 */
using UnityEngine;

public class Present : MonoBehaviour
{
    public bool Fading;
    public float SpeedFadeDown;
    public Renderer RendererPresent;
    public ParticleSystem UnwrapEffects;
    public AudioSource OpenPackageSound;
    public float AlphaColorValue;

    public Present() {
        SpeedFadeDown = 0.05f;
        AlphaColorValue = 1f;
    }

    void Update()
    {
        // Alpha is written every frame. At the default 0.05 per second, alpha drops from 1 below
        // 0.1 after 18 s, which disables the collider, and below -1 after 40 s, which destroys the
        // object.
        Color c = RendererPresent.material.color;
        c.a = AlphaColorValue;
        RendererPresent.material.color = c;

        if (Fading)
            AlphaColorValue -= Time.deltaTime * SpeedFadeDown;
        if (AlphaColorValue < 0.1)
            GetComponent<Collider>().enabled = false;
        if (AlphaColorValue < -1f)
            Destroy(gameObject);
    }

    public void UnwrapGift()
    {
        gameObject.name = "GiftUnwrapping";
        Fading = true;
        UnwrapEffects.Play();
        OpenPackageSound.Play();
    }
}
