using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the SoundConfig clips: effects through SoundSource, music through musicSource. Both
/// sources follow the mute setting kept by DataManager (PlayerPrefs). When the instance is first
/// used, it is created on a persistent GameObject that survives scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Pitch range used when a clip asks for pitch variation.
    /// </summary>
    private const float PITCH_VARIATION = 0.1f;

    public AudioSource SoundSource;
    public AudioSource musicSource;

    // Volume the current music was started at; AlterMusicLoudness scales from it.
    private float _musicVolume = 1f;
    private Coroutine _musicFade;

    static SoundManager _instance = null;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "SoundManager";

                _instance = go.AddComponent<SoundManager>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The clip set of the game, from ConfigManager.
    /// </summary>
    public SoundConfig soundConfig
    {
        get { return ConfigManager.Instance.soundConfig; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        if (SoundSource == null)
        {
            SoundSource = gameObject.AddComponent<AudioSource>();
            SoundSource.playOnAwake = false;
        }
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.playOnAwake = false;
            musicSource.loop = true;
        }
        ApplyMute();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        ApplyMute();
    }

    private void ApplyMute()
    {
        bool muted = DataManager.Instance.SOUNDMUTED;
        if (SoundSource != null) SoundSource.mute = muted;
        if (musicSource != null) musicSource.mute = muted;
    }

    /// <summary>
    /// Plays a clip. On the music source it replaces the current music and loops; on the effects
    /// source it plays once, from startTime when one is given.
    /// </summary>
    public void PlayClip(AudioSource source, AudioClip clip, float volume, bool usePitchVariation, float startTime = 0f)
    {
        if (source == null || clip == null)
        {
            return;
        }
        ApplyMute();

        if (source == musicSource)
        {
            StopMusicFade();
            _musicVolume = volume;
            source.Stop();
            source.clip = clip;
            source.loop = true;
            source.volume = volume;
            source.pitch = 1f;
            source.time = startTime;
            source.Play();
            return;
        }

        source.pitch = usePitchVariation ? Random.Range(1f - PITCH_VARIATION, 1f + PITCH_VARIATION) : 1f;
        if (startTime > 0f)
        {
            source.Stop();
            source.clip = clip;
            source.loop = false;
            source.volume = volume;
            source.time = startTime;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip, volume);
        }
    }

    /// <summary>
    /// Plays a clip, waits fadeOutDelay seconds, then fades it out over fadeOutTime and stops it.
    /// The clip starts at startTime. On the effects source each such clip gets its own voice, so
    /// several can fade together.
    /// </summary>
    public void PlayClipWithFadeOut(AudioSource source, AudioClip clip, float volume, float fadeOutDelay, float fadeOutTime, float startTime = 0f)
    {
        if (source == null || clip == null)
        {
            return;
        }
        ApplyMute();
        bool isMusic = source == musicSource;
        AudioSource voice = source;
        if (isMusic)
        {
            StopMusicFade();
            _musicVolume = volume;
        }
        else
        {
            voice = gameObject.AddComponent<AudioSource>();
            voice.playOnAwake = false;
            voice.mute = source.mute;
        }
        voice.Stop();
        voice.clip = clip;
        voice.loop = false;
        voice.pitch = 1f;
        voice.volume = volume;
        voice.time = startTime;
        voice.Play();

        Coroutine fade = StartCoroutine(FadeVolume(voice, 0f, fadeOutTime, fadeOutDelay, true, !isMusic));
        if (isMusic)
        {
            _musicFade = fade;
        }
    }

    /// <summary>
    /// Plays the intro on the music source, then after secondsBeforeLoop switches to the loop
    /// clip, which repeats.
    /// </summary>
    public void PlayClipWithIntro(AudioSource source, AudioClip introClip, AudioClip loopClip, float introVolume, float loopVolume, float secondsBeforeLoop)
    {
        if (source == null || introClip == null || loopClip == null)
        {
            return;
        }
        ApplyMute();
        StopMusicFade();
        _musicVolume = introVolume;
        source.Stop();
        source.clip = introClip;
        source.loop = false;
        source.pitch = 1f;
        source.volume = introVolume;
        source.time = 0f;
        source.Play();

        Coroutine loop = StartCoroutine(StartLoopAfter(source, introClip, loopClip, loopVolume, secondsBeforeLoop));
        if (source == musicSource)
        {
            _musicFade = loop;
        }
    }

    /// <summary>
    /// Moves the music volume to loudness times the volume it was started at, over time seconds.
    /// </summary>
    public void AlterMusicLoudness(float loudness, float time)
    {
        if (musicSource == null)
        {
            return;
        }
        StopMusicFade();
        _musicFade = StartCoroutine(FadeVolume(musicSource, _musicVolume * loudness, time, 0f, false, false));
    }

    /// <summary>
    /// Fades the music out over the given seconds and stops it.
    /// </summary>
    public void FadeOutMusic(float time)
    {
        if (musicSource == null || !musicSource.isPlaying)
        {
            return;
        }
        StopMusicFade();
        _musicFade = StartCoroutine(FadeVolume(musicSource, 0f, time, 0f, true, false));
    }

    private void StopMusicFade()
    {
        if (_musicFade != null)
        {
            StopCoroutine(_musicFade);
            _musicFade = null;
        }
    }

    private IEnumerator FadeVolume(AudioSource source, float target, float duration, float delay, bool stopAtEnd, bool destroyAtEnd)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        float start = source.volume;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            source.volume = Mathf.Lerp(start, target, Mathf.Clamp01(elapsed / duration));
            yield return null;
        }
        source.volume = target;
        if (stopAtEnd)
        {
            source.Stop();
        }
        if (destroyAtEnd)
        {
            Destroy(source);
        }
    }

    private IEnumerator StartLoopAfter(AudioSource source, AudioClip introClip, AudioClip loopClip, float loopVolume, float secondsBeforeLoop)
    {
        yield return new WaitForSeconds(secondsBeforeLoop);
        // Another clip started meanwhile: the intro is no longer the music.
        if (source.clip != introClip)
        {
            yield break;
        }
        if (source == musicSource)
        {
            _musicVolume = loopVolume;
        }
        source.Stop();
        source.clip = loopClip;
        source.loop = true;
        source.volume = loopVolume;
        source.time = 0f;
        source.Play();
    }
}
