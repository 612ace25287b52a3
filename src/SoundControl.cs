/*
 * Plays music and sound effects through two AudioSource components, with on/off settings kept in
 * PlayerPrefs. Awake adds both sources and applies the saved settings, and both default to on,
 * saved as such, the first time. The last chosen mode (order, repeat or random) decides what plays
 * when music goes idle. Update restarts music whenever its source has stopped with volume above
 * zero and no effect is playing. PlayEffect stops the music, and once the effect ends, Update
 * resumes the music in the same mode.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys that hold 1 for on and 0 for off.
    /// </summary>
    private static string EffctKey = "Effct";
    private static string MusicKey = "Music";

    public static SoundControl Instance = null;     // 静态单例

    public AudioClip[] EffctAssets;                 // 音效列表
    public AudioClip[] MusicAssets;                 // 音乐列表
    private AudioSource EffctAudio;                 // 音效组件
    private AudioSource MusicAudio;                 // 音乐组键

    private bool _can_music;                        // 可以播放音乐
    private bool _can_effct;                        // 可以播放音效
    private bool _effct_flag;                       // 音效标志
    private int _music_index;                       // 音乐索引
    /// <summary>
    /// Starts as None, which PlayMusic ignores, so no music plays until one of the three mode
    /// methods is called.
    /// </summary>
    private PlayType _play_type;                    // 播放类型

    // 别人能否听音乐
    public bool CanMusic
    {
        get { return _can_music; }
    }

    // 别人能否听音效
    public bool CanEffct
    {
        get { return _can_effct; }
    }

    private void Awake()
    {
        Instance = this;
        _music_index = -1;
        _can_effct = false;
        _can_music = false;
        _effct_flag = false;
        _play_type = PlayType.None;

        // Added at runtime, so the GameObject needs no AudioSource components set up in advance.
        EffctAudio = gameObject.AddComponent<AudioSource>();
        EffctAudio.playOnAwake = false;

        MusicAudio = gameObject.AddComponent<AudioSource>();
        MusicAudio.playOnAwake = false;

        InitSound();
    }

    // 入口函数
    private void Update()
    {
        // 检查音乐闲置
        if(_effct_flag == false && MusicAudio.volume > 0 && MusicAudio.isPlaying == false)
        {
            // In Order mode this advances to the next track; in Repeat mode it replays the same
            // track.
            PlayMusic();
        }

        // 检查音效闲置
        if (_effct_flag == true && EffctAudio.isPlaying == false)
        {
            _effct_flag = false;
        }
    }

    // 顺序播放
    public void OrderMusic()
    {
        if(MusicAssets.Length == 0)
        {
            return;
        }

        // Starting from -1, the first call plays index 0; with 3 tracks the sequence is 0, 1, 2, 0
        // and so on.
        ++_music_index;

        // 循环处理
        if (_music_index == MusicAssets.Length)
        {
            _music_index = 0;
        }

        _play_type = PlayType.Order;

        PlaySound(MusicAudio, MusicAssets[_music_index]);
    }

    // 循环播放
    public void RepeatMusic()
    {
        if(MusicAssets.Length == 0)
        {
            return;
        }

        // Repeat keeps the current track and only falls back to the first one when nothing has
        // played yet.
        if(_music_index < 0)
        {
            _music_index = 0;
        }

        _play_type = PlayType.Repeat;

        PlaySound(MusicAudio, MusicAssets[_music_index]);
    }

    // 随机播放
    public void RandomMusic()
    {
        int count = MusicAssets.Length;

        if(count == 0)
        {
            return;
        }

        // The integer overload excludes the maximum, so the index is 0 to count-1, and the same
        // track may be chosen twice in a row.
        _music_index = Random.Range(0, count);

        _play_type = PlayType.Random;

        PlaySound(MusicAudio, MusicAssets[_music_index]);
    }

    // 外部播放音效
    public void PlayEffect(string name)
    {
        // 音效关闭时不打断音乐
        if (_can_effct == false)
        {
            return;
        }

        _effct_flag = true;

        // Music is stopped so the effect plays alone; Update resumes the music after the effect.
        MusicAudio.Stop();

        // An unknown name gives a null clip, which PlaySound ignores; the flag still clears on the
        // next Update.
        PlaySound(EffctAudio, GetEffctAudio(name));
    }

    // 外部播放音乐
    public void PlayMusic(string name)
    {
        // Does not change the mode, so when this clip ends Update continues with the current
        // mode's sequence.
        PlaySound(MusicAudio, GetMusicAudio(name));
    }

    // 设置音效开关
    public void SetEffct(bool play, bool save)
    {
        // 设置声道
        if (play == true)
        {
            // Nonzero volume is what allows effects to be heard; 0 silences the source.
            EffctAudio.volume = 0.8f;
            _can_effct = play;
            
            if(save == true)
            {
                PlayerPrefs.SetInt(EffctKey, 1);
                PlayerPrefs.Save();
            }
        }
        else
        {
            EffctAudio.volume = 0;
            EffctAudio.Stop();
            _can_effct = play;

            if (save == true)
            {
                PlayerPrefs.SetInt(EffctKey, 0);
                PlayerPrefs.Save();
            }
        }
    }

    // 设置音乐开关
    public void SetMusic(bool play, bool save)
    {
        // 设置声道
        if (play == true)
        {
            // Sets volume before PlayMusic, because Update treats a volume of 0 as music being
            // off.
            MusicAudio.volume = 0.2f;
            // During Awake the mode is still None, so this call starts nothing.
            PlayMusic();
            _can_music = play;

            if (save == true)
            {
                PlayerPrefs.SetInt(MusicKey, 1);
                PlayerPrefs.Save();
            }
        }
        else
        {
            MusicAudio.volume = 0;
            MusicAudio.Stop();
            _can_music = play;

            if (save == true)
            {
                PlayerPrefs.SetInt(MusicKey, 0);
                PlayerPrefs.Save();
            }
        }
    }

    // 播放音乐
    private void PlayMusic()
    {
        switch (_play_type)
        {
            case PlayType.Order:

                OrderMusic();

                break;
            case PlayType.Repeat:

                RepeatMusic();

                break;
            case PlayType.Random:

                RandomMusic();

                break;
        }
    }

    // 开关音效
    private void InitSound()
    {
        // A saved value of 1 means on and any other saved value means off; with no saved value,
        // the setting defaults to on and is saved.
        if (PlayerPrefs.HasKey(EffctKey) == true)
        {
            if (PlayerPrefs.GetInt(EffctKey) == 1)
            {
                SetEffct(true, false);
            }
            else
            {
                SetEffct(false, false);
            }
        }
        else
        {
            SetEffct(true, true);
        }

        if (PlayerPrefs.HasKey(MusicKey) == true)
        {
            if (PlayerPrefs.GetInt(MusicKey) == 1)
            {
                SetMusic(true, false);
            }
            else
            {
                SetMusic(false, false);
            }
        }
        else
        {
            SetMusic(true, true);
        }
    }

    // 获得音效
    private AudioClip GetEffctAudio(string name)
    {
        for(int i = 0; i < EffctAssets.Length; ++i)
        {
            // Matches by clip asset name and returns the first hit, or null when nothing matches.
            if(EffctAssets[i].name == name)
            {
                return EffctAssets[i];
            }
        }

        return null;
    }

    // 获得音乐
    private AudioClip GetMusicAudio(string name)
    {
        for (int i = 0; i < MusicAssets.Length; ++i)
        {
            if (MusicAssets[i].name == name)
            {
                return MusicAssets[i];
            }
        }

        return null;
    }

    // 播放音乐
    private void PlaySound(AudioSource source, AudioClip clip)
    {
        // A null clip leaves the source's current clip and play state unchanged.
        if(clip != null)
        {
            source.clip = clip;

            source.Play();
        }
    }
}
