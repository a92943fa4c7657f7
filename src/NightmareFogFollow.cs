using UnityEngine;

public class NightmareFogFollow : MonoBehaviour
{
    public Transform Target;            // Player transform to follow
    public Vector3 Size = new Vector3(26f, 7f, 26f); // World-space volume to fill
    public int Particles = 260;         // Target alive particles

    ParticleSystem fog;

    /// <summary>
    /// Keeps only the first particle system under the Fogs child, detaches it at the player and
    /// makes it follow. Returns quietly if anything is missing.
    /// </summary>
    public static void Setup(GameObject nmStuff, Transform player)
    {
        if (nmStuff == null || player == null) return;

        Transform fogsHolder = nmStuff.transform.Find("Fogs");
        if (fogsHolder == null) return;

        // Passing true includes inactive children, so a disabled first layer is still chosen and
        // then turned on.
        ParticleSystem[] layers = fogsHolder.GetComponentsInChildren<ParticleSystem>(true);
        if (layers.Length == 0) return;

        // Enable only the first layer; disable the rest
        ParticleSystem chosen = layers[0];
        for (int i = 1; i < layers.Length; i++)
            layers[i].gameObject.SetActive(false);

        // Detach chosen layer into world space so it doesn't inherit moving parents
        GameObject go = chosen.gameObject;
        // Position, rotation and scale are all set right after, so world-position stays false is
        // harmless.
        go.transform.SetParent(null, false);
        go.transform.SetPositionAndRotation(player.position, Quaternion.identity);
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        // Attach follow script and configure particle system
        NightmareFogFollow follow = go.AddComponent<NightmareFogFollow>();
        follow.Target = player;
        follow.Configure(chosen);
    }

    void Configure(ParticleSystem system)
    {
        fog = system;
        // Cleared first so the prewarm below starts from an empty system.
        fog.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        var main = fog.main;
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        main.scalingMode = ParticleSystemScalingMode.Local;
        main.loop = true;
        main.startLifetime = 6f;
        main.startSize = new ParticleSystem.MinMaxCurve(3.5f, 5.5f);
        main.maxParticles = 2000;
        main.startSpeed = new ParticleSystem.MinMaxCurve(0.05f, 0.35f);

        main.startColor = new Color(0.4433962f, 0.056470275f, 0.056470275f, 0.7294118f);

        // Match particle volume to fog box size
        var shape = fog.shape;
        shape.enabled = true;
        shape.shapeType = ParticleSystemShapeType.Box;
        shape.position = Vector3.zero;
        shape.rotation = Vector3.zero;
        shape.scale = Size;

        // Target particle count via emission rate
        var emission = fog.emission;
        emission.enabled = true;
        // Rate equals count divided by lifetime, which keeps about that many alive: 260 / 6 is
        // about 43 per second.
        emission.rateOverTime =
            new ParticleSystem.MinMaxCurve(Particles / main.startLifetime.constant);

        // Simulating one full lifetime prewarms the box so the fog appears already filled.
        fog.Simulate(main.startLifetime.constant, true, true);
        fog.Play(true);
    }

    /// <summary>
    /// Runs in LateUpdate so the fog moves after the player has moved this frame.
    /// </summary>
    void LateUpdate()
    {
        if (Target != null)
            transform.position = Target.position;
    }
}
