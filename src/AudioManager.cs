/*
 * Plays music, sound effects and jingles through three AudioSources added to this GameObject.
 * Clips are found by name in dictionaries that Awake fills from Resources folders, so every play
 * call depends on Awake having run. Each volume property is saved through PlayerPrefsData and also
 * applied to its live source. FadeBGM only records the fade; Update then steps the BGM volume each
 * frame until it passes the goal, and FadeComplete runs the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// オーディオMananeger
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{

    #region enum Define
	public enum Bgm_Type {
		BGM_MAIN		= 1,
		BGM_PRACTICE	= 2,
	}
	
	public enum Se_Type {
		SE_BUTTON_DECIDE		= 1,
		SE_BUTTON_CANCEL		= 2,
		SE_BUTTON_CLOTHES		= 3,
	}
	
	public enum Jingle_Type {
		JINGLE_RESULT		= 1,
	}
    #endregion

    #region プロパティ

    /// <summary>
    /// The getter reads the saved value, not _bgmSource.volume, so during or after a fade it can
    /// differ from what is heard; the setter throws before Initialize.
    /// </summary>
    public float BgmVolume
    {
        get
        {
            return PlayerPrefsData.BgmVolume;
        }
        set
        {
            _bgmSource.volume = value;
            PlayerPrefsData.BgmVolume = value;
        }
    }

    public float SeVolume
    {
        get
        {
            return PlayerPrefsData.SeVolume;
        }
        set
        {
            _seSource.volume = value;
            PlayerPrefsData.SeVolume = value;
        }
    }

    public float JingleVolume
    {
        get
        {
            return PlayerPrefsData.JingleVolume;
        }
        set
        {
            _jingleSource.volume = value;
            PlayerPrefsData.JingleVolume = value;
        }
    }
    #endregion

    #region メンバ変数

    private const string BASE_BGM_PATH = "Audio/BGM";
    private const string BASE_SE_PATH = "Audio/SE";
    private const string BASE_JINGLE_PATH = "Audio/Jingle";

    private AudioSource _bgmSource = null;
    private Dictionary<string, AudioClip> _bgmClips = null;

    private AudioSource _seSource = null;
    private Dictionary<string, AudioClip> _seClips = null;

    private AudioSource _jingleSource = null;
    private Dictionary<string, AudioClip> _jingleClips = null;

    /// <summary>
    /// Default fade rate in volume units per second, since Update scales it by Time.deltaTime: a
    /// fade from 1.0 to 0 takes about 1 / 0.9 ≈ 1.1 s.
    /// </summary>
    private const float BGM_FADE_SPEED_RATE_HIGH = 0.9f;

    private bool _isFading = false;    // フェード中か
    private Action _fadeComplete;      // フェード完了時に呼ばれるメソッド
    private float _fadeSpeedRate;      // フェードする速度割合
    /// <summary>
    /// Volume at which the fade stops. It is checked after each frame's step, so the final volume
    /// can pass it by up to one step.
    /// </summary>
    private float _goalVolume;
    private bool _isFadeIn;             // フェードイン中か

    #endregion

    protected override void Awake()
    {
        base.Awake();

        Initialize();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Initialize()
    {

        // Only the BGM source loops from the start, and each starting volume comes from the saved
        // value through the property getters.
        SetAudioSource(ref _bgmSource, BgmVolume, true);
        SetAudioSource(ref _seSource, SeVolume);
        SetAudioSource(ref _jingleSource, JingleVolume);

        // ファイルパスからクリップを取得
        object[] bgms = Resources.LoadAll(BASE_BGM_PATH);
        object[] ses = Resources.LoadAll(BASE_SE_PATH);
        object[] jingles = Resources.LoadAll(BASE_JINGLE_PATH);

        _bgmClips = new Dictionary<string, AudioClip>();
        _seClips = new Dictionary<string, AudioClip>();
        _jingleClips = new Dictionary<string, AudioClip>();

        //Resourcesから取得したデータで辞書型を作る
        foreach (AudioClip c in bgms) { _bgmClips[c.name] = c; }
        // Each loaded object is cast to AudioClip, so these folders must hold only clips. When two
        // clips share a name, the one loaded last is kept.
        foreach (AudioClip c in ses) { _seClips[c.name] = c; }
        foreach (AudioClip c in jingles) { _jingleClips[c.name] = c; }
    }

    /// <summary>
    /// AudioSourceをセットする
    /// </summary>
    /// <param name="source"></param>
    /// <param name="volume"></param>
    /// <param name="isLoop"></param>
    private void SetAudioSource(ref AudioSource source, float volume, bool isLoop = false)
    {
        // Adds a new component on every call and writes it back through ref to the caller's field;
        // spatialBlend 0 makes the sound fully 2D.
        source = gameObject.AddComponent<AudioSource>();
        source.loop = isLoop;
        source.spatialBlend = 0;
        source.volume = volume;
    }

    /// <summary>
    /// BGM再生(ファイル名)
    /// </summary>
    /// <param name="fileName"></param>
    public void PlayBGM(string fileName)
    {
        // An unknown name is logged and ignored, and the current music keeps playing. Lookup is by
        // the exact clip asset name.
        if (!_bgmClips.ContainsKey(fileName))
        {
            Debug.LogError("BGMが存在しません : " + fileName);
            return;
        }

        PlayBGM(_bgmClips[fileName]);
    }

    /// <summary>
    /// BGM再生(クリップ)
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="isloop"></param>
    public void PlayBGM(AudioClip clip, bool isloop = true)
    {
        // If the same clip is still assigned, nothing restarts and a new isloop is ignored. A
        // non-looping clip that has ended stays silent until another clip or StopBGM replaces it.
        if (_bgmSource.clip == clip) return;

        if (_bgmSource.clip)
        {
            _bgmSource.clip = null;
        }

        _bgmSource.Stop();
        _bgmSource.clip = clip;
        _bgmSource.loop = isloop;
        _bgmSource.Play();

    }

    /// <summary>
    /// BGM停止
    /// </summary>
    public void StopBGM()
    {
        // Clearing the clip lets a later PlayBGM of the same clip pass the same-clip check and
        // start again.
        if (_bgmSource.clip)
        {
            _bgmSource.clip = null;
        }
        _bgmSource.Stop();

    }

    /// <summary>
    /// SE再生(ファイル名)
    /// </summary>
    /// <param name="fileName"></param>
    public void PlaySE(string fileName)
    {
        if (!_seClips.ContainsKey(fileName))
        {
            Debug.LogError("SEが存在しません : " + fileName);
            return;
        }

        PlaySE(_seClips[fileName]);
    }

    /// <summary>
    /// SE再生(クリップ)
    /// </summary>
    /// <param name="clip"></param>
    public void PlaySE(AudioClip clip)
    {
        // Unlike PlayBGM, this has no same-clip check: each call restarts from the beginning, and
        // a new effect cuts off the one playing on this single source.
        if (_seSource.clip)
        {
            _seSource.clip = null;
        }

        _seSource.Stop();
        _seSource.clip = clip;
        _seSource.Play();
    }

    /// <summary>
    /// SE停止
    /// </summary>
    public void StopSE()
    {
        if (_seSource.clip)
        {
            _seSource.clip = null;
        }
        _seSource.Stop();
    }

    /// <summary>
    /// Jingle再生(ファイル名)
    /// </summary>
    /// <param name="fileName"></param>
    public void PlayJingle(string fileName)
    {
        if (!_jingleClips.ContainsKey(fileName))
        {
            Debug.LogError("JINGLEが存在しません : " + fileName);
            return;
        }

        PlayJingle(_jingleClips[fileName]);
    }

    /// <summary>
    /// Jingle再生(クリップ)
    /// </summary>
    /// <param name="clip"></param>
    public void PlayJingle(AudioClip clip)
    {
        if (_jingleSource.clip)
        {
            _jingleSource.clip = null;
        }

        _jingleSource.Stop();
        _jingleSource.clip = clip;
        _jingleSource.Play();
    }

    /// <summary>
    /// Jingle停止
    /// </summary>
    public void StopJingle()
    {
        if (_jingleSource.clip)
        {
            _jingleSource.clip = null;
        }
        _jingleSource.Stop();
    }

    /// <summary>
    /// BGMをフェードする
    /// </summary>
    /// <param name="goalVolume"></param>
    /// <param name="isFadeIn"></param>
    /// <param name="callBack"></param>
    /// <param name="fadeSpeedRate"></param>
    public void FadeBGM(float goalVolume, bool isFadeIn, Action callBack, float fadeSpeedRate = BGM_FADE_SPEED_RATE_HIGH)
    {
        // Only records the fade; Update does the work. A second call mid-fade replaces goal, rate
        // and callback, and the earlier callback never runs.
        _goalVolume = goalVolume;
        _fadeSpeedRate = fadeSpeedRate;
        _fadeComplete = callBack;
        _isFadeIn = isFadeIn;
        _isFading = true;
    }

    private void Update()
    {
        // Volume changes only while a fade is active. Otherwise it stays where the setter left it.
        // The fade moves the source alone, so the saved BGM volume is kept.
        if (!_isFading)
        {
            return;
        }

        if (_isFadeIn)
        {
            // At 60 fps with rate 0.9, each frame adds about 0.0167 × 0.9 ≈ 0.015. Fading in to a
            // goal below the current volume completes on the first frame.
            _bgmSource.volume += Time.deltaTime * _fadeSpeedRate;
            if (_goalVolume <= _bgmSource.volume)
            {
                FadeComplete();
            }
        }
        else
        {
            _bgmSource.volume -= Time.deltaTime * _fadeSpeedRate;

            if (_bgmSource.volume <= _goalVolume)
            {
                FadeComplete();
            }
        }
    }

    private void FadeComplete()
    {
        // Cleared before the callback runs, so Update stops changing the volume from the following
        // frame on.
        _isFading = false;

        if(_fadeComplete != null)
            _fadeComplete();

        // Cleared after the callback, so if that callback starts a new FadeBGM, the new callback
        // is dropped while the new fade still runs.
        _fadeComplete = null;
    }
}
