/*
 * Plays main-menu audio: a looping background track on an AudioSource it adds itself, and button
 * effects on the AudioSource already on the object. Awake restores both volumes from PlayerPrefs,
 * using 0.5 when a key is missing, loads the "Button 1" clip as clips[0], then starts the
 * background track. The volume setters push the new value to PlayerPrefs at once, and a zero
 * effect volume makes Play and PlayEffect do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// класс контролирующий звуки на главном меню
/// </summary>
public class CameraAudioMainMenu : MonoBehaviour
{
    /// <summary>
    /// The MusicInBackground setter writes this source's volume, so Awake creates it before loading
    /// the saved volume.
    /// </summary>
    private AudioSource backgroundSource;

    private AudioSource effectSource;

    private float musicInBackground;

    /// <summary>
    /// фоновая музыка
    /// </summary>
    public float MusicInBackground
    {
        get
        {
            return this.musicInBackground;
        }

        set
        {
            this.musicInBackground = value;
            this.backgroundSource.volume = this.musicInBackground;
            PlayerPrefs.SetFloat("MusicInBackground", this.musicInBackground);
        }
    }

    private float soundEffects;

    /// <summary>
    /// звуковые эффекты
    /// </summary>
    public float SoundEffects
    {
        get
        {
            return this.soundEffects;
        }

        set
        {
            // Zero is saved but effectSource.volume is left as it was; Play and PlayEffect skip
            // playback at zero instead.
            if (value != 0)
            {
                this.soundEffects = value;
                this.effectSource.volume = this.soundEffects;
                PlayerPrefs.SetFloat("SoundEffects", this.soundEffects);
            }
            else
            {
                this.soundEffects = 0;
                PlayerPrefs.SetFloat("SoundEffects", this.soundEffects);
            }
        }
    }
    /// <summary>
    /// массив отдельных звуков, для проигрывания эффекта в нажатии на кнопку
    /// </summary>
    public List<AudioClip> clips = new List<AudioClip>();

    public void Play()
    {
        if (SoundEffects != 0)
        {
            // clips[0] is the "Button 1" clip that Awake adds, so this expects Awake to have run
            // first.
            effectSource.clip = clips[0];
            effectSource.volume = this.soundEffects;
            effectSource.Play();
        }
    }

    /// <summary>
    /// проигрывания отдельного звука
    /// </summary>
    /// <param name="clipPlay">имя трэка, который надо проиграть, если его нет в массиве, то мы загружаем его и добавляем в массив</param>
    public void PlayEffect(string clipPlay)
    {
        if (SoundEffects != 0)
        {
            // Clips are matched by name; a miss loads the clip from Resources and adds it to the
            // list, so the next request for that name finds it here.
            AudioClip clip = clips.Find(ac => ac.name == clipPlay);
            if (clip == null)
            {
                clip = (AudioClip)Resources.Load("Audio/muzika/" + clipPlay);
                clips.Add(clip);
            }

            effectSource.clip = clip;
            effectSource.volume = this.soundEffects;
            effectSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// добавляем компонент AudioSource
    /// </summary>
    private void Awake()
    {
        this.effectSource = GetComponent<AudioSource>();
        if (backgroundSource == null)
        {
            backgroundSource = gameObject.AddComponent<AudioSource>();
        }

        if (PlayerPrefs.HasKey("MusicInBackground"))
            this.MusicInBackground = PlayerPrefs.GetFloat("MusicInBackground");
        else
        {
            this.MusicInBackground = 0.5F;
            PlayerPrefs.SetFloat("MusicInBackground", this.MusicInBackground);
        }


        if (PlayerPrefs.HasKey("SoundEffects"))
            this.SoundEffects = PlayerPrefs.GetFloat("SoundEffects");
        else
        {
            this.SoundEffects = 0.5F;
            PlayerPrefs.SetFloat("SoundEffects", this.SoundEffects);
        }

        AudioClip clip = (AudioClip)Resources.Load("Audio/muzika/Button 1", typeof(AudioClip));
        clips.Add(clip);
        effectSource.volume = soundEffects;
        effectSource.clip = clip;
        PlayBackgroundMusicMain();
    }

    /// <summary>
    /// запускаем фоновую музыку
    /// </summary>
    public void PlayBackgroundMusicMain()
    {
        // проверка , есть ли источник в на этом объекте
        if (backgroundSource == null)
        {
            // Callers outside Awake may run this, so it creates the source itself if it is
            // missing.
            backgroundSource = gameObject.AddComponent<AudioSource>();
        }

        AudioClip clip = (AudioClip)Resources.Load("Audio/muzika/InMainParkour", typeof(AudioClip));  // загрузили трэк
        backgroundSource.volume = MusicInBackground; // устанавливаем громкость
        backgroundSource.clip = clip;
        backgroundSource.Play();
        backgroundSource.loop = true;
    }
}
