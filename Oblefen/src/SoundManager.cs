using UnityEngine;

/// <summary>
/// Plays the background music, sound effects and hero voices, each on its own AudioSource.
/// Voices live under ResDATA/VOICE + VoicePath (empty, or "_CH" for the Chinese voices).
/// </summary>
public class SoundManager : MonoBehaviour
{
    public class SoundPlayer
    {
        public AudioSource SoundSource;
    }

    public SoundPlayer BgmPlayer = new SoundPlayer();
    public SoundPlayer SePlayer = new SoundPlayer();
    public SoundPlayer VoicePlayer = new SoundPlayer();

    public string VoicePath = string.Empty;

    public float BgmVolume { get { return BgmPlayer.SoundSource.volume; } set { BgmPlayer.SoundSource.volume = value; } }
    public float SoundVolume { get { return SePlayer.SoundSource.volume; } set { SePlayer.SoundSource.volume = value; } }
    public float VoiceVolume { get { return VoicePlayer.SoundSource.volume; } set { VoicePlayer.SoundSource.volume = value; } }

    void Awake()
    {
        BgmPlayer.SoundSource = gameObject.AddComponent<AudioSource>();
        SePlayer.SoundSource = gameObject.AddComponent<AudioSource>();
        VoicePlayer.SoundSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Applies the settings that the settings window saved (a missing key means on).
    /// </summary>
    public void InitializeSound()
    {
        BgmVolume = PlayerPrefs.GetFloat("BGMValue", 1) == 0 ? 0f : 1f;
        SoundVolume = PlayerPrefs.GetFloat("SEValue", 1) == 0 ? 0f : 1f;
        VoiceVolume = PlayerPrefs.GetFloat("VoiceValue", 1) == 0 ? 0f : 1f;
        VoicePath = PlayerPrefs.GetString("ESTSVoicePath");
    }

    public void PlayBgm(string name, string path, bool bLoop = true)
    {
        Play(BgmPlayer, path + "/" + name, bLoop);
    }

    public void PlaySound(string name, string path, bool bLoop = false)
    {
        Play(SePlayer, path + "/" + name, bLoop);
    }

    /// <summary>
    /// With bForce a voice that is still playing is cut off; without it the new voice is dropped.
    /// </summary>
    public void PlayVoice(string name, string heroPicID, bool bForce = false)
    {
        if (!bForce && VoicePlayer.SoundSource.isPlaying)
            return;
        Play(VoicePlayer, "ResDATA/VOICE" + VoicePath + "/" + heroPicID + "/" + name, false);
    }

    void Play(SoundPlayer player, string path, bool bLoop)
    {
        AudioSource source = player.SoundSource;
        source.Stop();
        source.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        source.loop = bLoop;
        source.Play();
    }
}
