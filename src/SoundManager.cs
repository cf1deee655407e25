/*
 * Plays background music on one looping AudioSource and effects on a pool of sixteen. The on/off
 * switches are read from SaveDataManager at startup and written back when toggled. PlayBGM and
 * PlaySE do nothing while their switch is off, and turning a switch off stops that channel.
 * FadeStopBGM runs a coroutine that PlayBGM can cancel through the shared m_isFadingBGM flag.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    //BGMを鳴らすコンポーネント
    private AudioSource BGMsource;
    //複数の効果音を同時に鳴らすためのコンポーネント
    private AudioSource[] SEsources = new AudioSource[16];

    [SerializeField]
    private AudioClip[] BGM;
    [SerializeField]
    private AudioClip[] SE;

    //BGM・SEのオン/オフ設定
    bool m_BgmOnOff;
    bool m_SeOnOff;

    //BGMのフェードアウト中か（PlayBGMで取りやめる）
    bool m_isFadingBGM;

    public bool BgmOnOff
    {
        get
        {
            return m_BgmOnOff;
        }
    }

    public bool SeOnOff
    {
        get
        {
            return m_SeOnOff;
        }
    }


    void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(this.gameObject);
        // Destroys this copy when more than one object tagged SoundManager exists, so the object
        // that woke first remains.
        GameObject[] obj = GameObject.FindGameObjectsWithTag("SoundManager");
        if (obj.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }

        // Reading SaveDataManager.Instance here requires a SaveDataManager in the scene. If none
        // is found, Instance logs an error and returns null.
        m_BgmOnOff = SingletonMonoBehaviour<SaveDataManager>.Instance.SaveBGMOnOff;
        m_SeOnOff = SingletonMonoBehaviour<SaveDataManager>.Instance.SaveSEOnOff;

        //BGM用のAudioSourceコンポーネントを最初に一つ作る
        BGMsource = gameObject.AddComponent<AudioSource>();
        //ループするように設定
        BGMsource.loop = true;

        //SE用のAudioSourceコンポーネントを16個作る
        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Turning music back on always starts BGM index 0, not the track that was playing before.
    /// </summary>
    public void BGMChange()
    {
        if (m_BgmOnOff)
        {
            m_BgmOnOff = false;
            SingletonMonoBehaviour<SaveDataManager>.Instance.SaveBGMOnOff = m_BgmOnOff;
            StopBGM();
        }
        else
        {
            m_BgmOnOff = true;
            SingletonMonoBehaviour<SaveDataManager>.Instance.SaveBGMOnOff = m_BgmOnOff;
            PlayBGM(0);
        }
    }

    public void SEChange()
    {
        if (m_SeOnOff)
        {
            m_SeOnOff = false;
            SingletonMonoBehaviour<SaveDataManager>.Instance.SaveSEOnOff = m_SeOnOff;
            StopSE();
        }
        else
        {
            m_SeOnOff = true;
            SingletonMonoBehaviour<SaveDataManager>.Instance.SaveSEOnOff = m_SeOnOff;
        }
    }

    //引数のBGMを再生中かどうか
    public bool IsPlayBGM(int index)
    {
        // Compares the assigned clip rather than isPlaying, and an index outside the BGM array
        // throws.
        if (m_BgmOnOff && BGMsource.clip == BGM[index])
        {
            return true;
        }
        return false;
    }

    public void PlayBGM(int index)
    {
        if (m_BgmOnOff)
        {
            //arrayのサイズ以上の値や0未満の値が指定されていたら再生しないで終了
            if (0 > index || BGM.Length <= index)
            {
                return;
            }
            //フェードアウト中なら取りやめる
            m_isFadingBGM = false;
            //既に再生中のBGMなら何もしないで終了
            if (BGMsource.clip == BGM[index])
            {
                return;
            }
            BGMsource.Stop();
            BGMsource.clip = BGM[index];
            BGMsource.Play();
        }
    }

    public void StopBGM()
    {
        BGMsource.Stop();
        BGMsource.clip = null;
    }

    public void FadeStopBGM()
    {
        m_isFadingBGM = true;
        StartCoroutine(FadeOutBGM());
    }

    //BGMをフェードアウトさせる
    private IEnumerator FadeOutBGM()
    {
        // Lerps from the starting volume to 0 over 0.5 s, then restores the volume for the next
        // track. Starting at volume 0 skips the loop and stops at once. A PlayBGM during the fade
        // ends it on the next frame, restoring the volume and leaving that track playing.
        float volume = BGMsource.volume;
        float fadeTime = 0.5f;
        float time = 0.0f;
        while (BGMsource.volume > 0 && m_isFadingBGM)
        {
            time += Time.deltaTime;
            // Lerp clamps its factor to 1. With a starting volume of 1, the volume is 0.5 after
            // 0.25 s and reaches 0 at 0.5 s, which ends the loop.
            BGMsource.volume = Mathf.Lerp(volume, 0.0f, time / fadeTime);
            yield return null;
        }
        if (m_isFadingBGM)
        {
            BGMsource.Stop();
            BGMsource.clip = null;
        }
        BGMsource.volume = volume;
        yield return null;
    }

    //AudioClipの引き渡しを複数同時に行えるように修正
    //（オブジェクトプールのつもり）
    public void PlaySE(int index)
    {
        if (m_SeOnOff)
        {
            //arrayのサイズ以上の値や0未満の値が指定されていたら再生しないで終了
            if (0 > index || SE.Length <= index)
            {
                return;
            }
            //全SEsourcesを回して、もしどれかが再生中じゃなかったら
            //その場所を使って効果音を鳴らして終了
            foreach (AudioSource source in SEsources)
            {
                // Uses the first idle source, and when all sixteen are busy the effect is dropped
                // without a sound.
                if (!source.isPlaying)
                {
                    source.clip = SE[index];
                    source.Play();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stops all sixteen sources and clears their clips, leaving every source idle for the next
    /// PlaySE.
    /// </summary>
    public void StopSE()
    {
        foreach (AudioSource source in SEsources)
        {
            source.Stop();
            source.clip = null;
        }
    }
}
