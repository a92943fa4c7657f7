// Stand-in for UnityEngine's ParticleSystem: plays and stops by time and holds its module values; no particles are simulated.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemShapeType { Cone = 4, Box = 5 }

    /// <summary>
    /// Play starts it (and, with children, the systems below it); Stop ends it. A looping system plays until stopped;
    /// one that does not loop stops by itself once its duration (5 s) and its longest start lifetime have passed
    /// (Time.time). Like the engine's, main, emission and shape are structs whose setters write through to the system.
    /// Defaults follow a new system's: looping, 5 s lifetime, size 1, speed 5, white, 1000 particles, rate 10.
    /// </summary>
    public class ParticleSystem : Component
    {
        const float Duration = 5f;
        bool playing;
        float playStart;

        bool loop = true;
        MinMaxCurve startLifetime = 5f, startSize = 1f, startSpeed = 5f, rateOverTime = 10f;
        MinMaxGradient startColor = Color.white;
        int maxParticles = 1000;
        ParticleSystemSimulationSpace simulationSpace;
        ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
        bool emissionEnabled = true, shapeEnabled = true;
        ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
        Vector3 shapePosition, shapeRotation, shapeScale = Vector3.one;

        public bool isPlaying => playing && (loop || Time.time - playStart < Duration + startLifetime.constantMax);
        public bool isStopped => !isPlaying;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) if (!ps.isPlaying) { ps.playing = true; ps.playStart = Time.time; }
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren)) ps.playing = false;
        }
        /// <summary>Fast-forwards the system by t seconds; with no particles here it changes nothing that can be read.</summary>
        public void Simulate(float t, bool withChildren, bool restart) { }

        ParticleSystem[] Systems(bool withChildren) =>
            withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.simulationSpace; set => ps.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => ps.scalingMode; set => ps.scalingMode = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.shapeEnabled; set => ps.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => ps.shapeType; set => ps.shapeType = value; }
            public Vector3 position { get => ps.shapePosition; set => ps.shapePosition = value; }
            public Vector3 rotation { get => ps.shapeRotation; set => ps.shapeRotation = value; }
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
        }

        /// <summary>A constant, or a range between two constants (constant reads the upper one).</summary>
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
