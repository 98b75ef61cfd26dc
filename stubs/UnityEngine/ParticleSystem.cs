// Stand-in for UnityEngine.ParticleSystem (Unity engine): play/stop state, emitted particle count and module settings; nothing is simulated or drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    [Serializable]
    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constant;
        public float constantMin;
        public float constantMax;

        public MinMaxCurve(float constant)
        {
            mode = ParticleSystemCurveMode.Constant;
            this.constant = constant;
            constantMin = constant;
            constantMax = constant;
        }

        public MinMaxCurve(float min, float max)
        {
            mode = ParticleSystemCurveMode.TwoConstants;
            constant = max;
            constantMin = min;
            constantMax = max;
        }

        /// <summary>
        /// time is ignored in this stub and the constant field comes back for every mode, so Curve
        /// and TwoCurves modes are never sampled over time as Unity samples them.
        /// </summary>
        public float Evaluate(float time)
        {
            return constant;
        }

        public static implicit operator MinMaxCurve(float constant)
        {
            return new MinMaxCurve(constant);
        }
    }

    [Serializable]
    public struct MinMaxGradient
    {
        public ParticleSystemGradientMode mode;
        public Color color;
        public Color colorMin;
        public Color colorMax;

        public MinMaxGradient(Color color)
        {
            mode = ParticleSystemGradientMode.Color;
            this.color = color;
            colorMin = color;
            colorMax = color;
        }

        public MinMaxGradient(Color min, Color max)
        {
            mode = ParticleSystemGradientMode.TwoColors;
            color = max;
            colorMin = min;
            colorMax = max;
        }

        public static implicit operator MinMaxGradient(Color color)
        {
            return new MinMaxGradient(color);
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] internal MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [SerializeField] internal MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        [SerializeField] internal bool m_StartSize3D;
        [SerializeField] internal MinMaxCurve m_StartSizeY = new MinMaxCurve(1f);
        [SerializeField] internal MinMaxCurve m_StartSizeZ = new MinMaxCurve(1f);
        [SerializeField] internal MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        [SerializeField] internal MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        [SerializeField] internal MinMaxCurve m_StartDelay = new MinMaxCurve(0f);
        [SerializeField] internal MinMaxCurve m_StartRotation = new MinMaxCurve(0f);
        [SerializeField] internal MinMaxCurve m_GravityModifier = new MinMaxCurve(0f);
        [SerializeField] internal float m_Duration = 5f;
        [SerializeField] internal bool m_Loop = true;
        [SerializeField] internal bool m_PlayOnAwake = true;
        [SerializeField] internal float m_SimulationSpeed = 1f;
        [SerializeField] internal int m_MaxParticles = 1000;
        [SerializeField] internal ParticleSystemSimulationSpace m_SimulationSpace;
        [SerializeField] internal bool m_EmissionEnabled = true;
        [SerializeField] internal MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        internal bool playing;
        internal bool paused;
        internal int count;
        internal double playStart;

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Vector3 rotation3D { get; set; }
            public float rotation { get; set; }
            public float startSize { get; set; }
            public Vector3 startSize3D { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public uint randomSeed { get; set; }
            public bool applyShapeToPosition { get; set; }

            public void ResetPosition() { position = Vector3.zero; }
            public void ResetVelocity() { velocity = Vector3.zero; }
            public void ResetStartColor() { startColor = new Color32(255, 255, 255, 255); }
        }

        public struct MainModule
        {
            internal ParticleSystem ps;

            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
            public MinMaxCurve startSize { get { return ps.m_StartSize; } set { ps.m_StartSize = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_StartLifetime; } set { ps.m_StartLifetime = value; } }
            public bool startSize3D { get { return ps.m_StartSize3D; } set { ps.m_StartSize3D = value; } }
            public MinMaxCurve startSizeX { get { return ps.m_StartSize; } set { ps.m_StartSize = value; } }
            public MinMaxCurve startSizeY { get { return ps.m_StartSizeY; } set { ps.m_StartSizeY = value; } }
            public MinMaxCurve startSizeZ { get { return ps.m_StartSizeZ; } set { ps.m_StartSizeZ = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_StartSpeed; } set { ps.m_StartSpeed = value; } }
            public MinMaxCurve startDelay { get { return ps.m_StartDelay; } set { ps.m_StartDelay = value; } }
            public MinMaxCurve startRotation { get { return ps.m_StartRotation; } set { ps.m_StartRotation = value; } }
            public MinMaxCurve gravityModifier { get { return ps.m_GravityModifier; } set { ps.m_GravityModifier = value; } }
            public float duration { get { return ps.m_Duration; } set { ps.m_Duration = value; } }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
            public bool playOnAwake { get { return ps.m_PlayOnAwake; } set { ps.m_PlayOnAwake = value; } }
            public float simulationSpeed { get { return ps.m_SimulationSpeed; } set { ps.m_SimulationSpeed = value; } }
            public int maxParticles { get { return ps.m_MaxParticles; } set { ps.m_MaxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.m_SimulationSpace; } set { ps.m_SimulationSpace = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem ps;

            public bool enabled { get { return ps.m_EmissionEnabled; } set { ps.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
            /// <summary>
            /// Setting the multiplier here replaces the whole curve with a Constant one of that
            /// value, so a TwoConstants range is lost; Unity keeps the curve's mode and applies the
            /// value as a multiplier.
            /// </summary>
            public float rateOverTimeMultiplier { get { return ps.m_RateOverTime.constant; } set { ps.m_RateOverTime = value; } }
        }

        public MainModule main { get { return new MainModule { ps = this }; } }
        public EmissionModule emission { get { return new EmissionModule { ps = this }; } }

        [Obsolete] public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
        [Obsolete] public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
        [Obsolete] public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        [Obsolete] public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
        [Obsolete] public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        [Obsolete] public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        [Obsolete] public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }

        public float duration { get { return m_Duration; } }
        public float time { get { return playing ? (float)(Time.timeAsDouble - playStart) : 0f; } set { playStart = Time.timeAsDouble - value; } }
        public int particleCount { get { return count; } }

        // Playing lasts the duration on the frame clock unless looping.
        public bool isPlaying { get { return playing && !paused && (m_Loop || Time.timeAsDouble - playStart < m_Duration + m_StartLifetime.constant); } }
        public bool isEmitting { get { return isPlaying && m_EmissionEnabled; } }
        public bool isStopped { get { return !playing; } }
        public bool isPaused { get { return paused; } }

        void ForEach(bool withChildren, Action<ParticleSystem> a)
        {
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                {
                    a(ps);
                }
            }
            else
            {
                a(this);
            }
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            ForEach(withChildren, ps =>
            {
                // A paused system that is played again gets a new playStart here, so time starts
                // over from zero; Unity resumes a paused system from the time it had reached.
                if (!ps.playing || ps.paused)
                {
                    ps.playStart = Time.timeAsDouble;
                }
                ps.playing = true;
                ps.paused = false;
            });
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            ForEach(withChildren, ps =>
            {
                ps.playing = false;
                ps.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    // With StopEmitting, count stays as it was in this stub, because no particle
                    // ever ages or dies here; in Unity the live particles play out their lifetime
                    // and then vanish, so particleCount falls to zero over time.
                    ps.count = 0;
                }
            });
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { ForEach(withChildren, ps => ps.paused = true); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { ForEach(withChildren, ps => ps.count = 0); }
        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// withChildren is ignored in this stub and only this system is checked; Unity also returns
        /// true when any child system still has live particles.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying || count > 0 && playing; }
        /// <summary>
        /// Empty in this stub, so nothing advances and count and time stay as they were; Unity
        /// fast-forwards the simulation by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }

        public void Emit(int n)
        {
            count = Math.Min(m_MaxParticles, count + Math.Max(0, n));
        }

        public void Emit(EmitParams emitParams, int n)
        {
            // emitParams is ignored in this stub and only the count grows; Unity gives the emitted
            // particles the position, velocity, size, colour and lifetime set in it.
            Emit(n);
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial { get; set; }
        public Mesh mesh { get; set; }
    }
}
