/*
 * Keeps the sound switches and per-stage progress in memory and mirrors every change into
 * PlayerPrefs. OnEnable loads all values, first writing defaults for any missing keys. Each setter
 * or Update method writes the new value to both the field and its PlayerPrefs key, so reads never
 * touch PlayerPrefs directly. Keys are built from a prefix and the stage number, such as
 * StageClearInfo3 or StagePerformance2_3.
 */
using UnityEngine;

public class SaveDataManager : SingletonMonoBehaviour<SaveDataManager>
{
    bool m_SaveBGMOnOff;
    bool m_SaveSEOnOff;

    // ステージのクリア情報
    int[] m_stageClearInfo = new int[51];

    /// <summary>
    /// The stage arrays are indexed directly by stage number. The setup loops start at 1, so index
    /// 0 is never loaded, and a number outside 0 to 50 throws in the getters and Update methods.
    /// </summary>
    int[] m_stagePerformance1 = new int[51];
    int[] m_stagePerformance2 = new int[51];
    int[] m_stagePerformance3 = new int[51];


    public bool SaveBGMOnOff
    {
        get
        {
            return m_SaveBGMOnOff;
        }
        // The stored value is inverted: on is saved as 0 and off as 1. This matches SoundSetUp,
        // which also treats a missing key as 0, meaning on.
        set
        {
            if (value)
            {
                m_SaveBGMOnOff = value;
                PlayerPrefs.SetInt("BGMOnOff", 0);
            }
            else
            {
                m_SaveBGMOnOff = value;
                PlayerPrefs.SetInt("BGMOnOff", 1);
            }

        }
    }

    public bool SaveSEOnOff
    {
        get
        {
            return m_SaveSEOnOff;
        }
        set
        {
            if (value)
            {
                m_SaveSEOnOff = value;
                PlayerPrefs.SetInt("SEOnOff", 0);
            }
            else
            {
                m_SaveSEOnOff = value;
                PlayerPrefs.SetInt("SEOnOff", 1);
            }

        }
    }

    public int stageClearInfo(int stageNo)
    {
        return m_stageClearInfo[stageNo];
    }

    public void stageClearInfoUpdate(int stageNo, int clearInfo)
    {
        m_stageClearInfo[stageNo] = clearInfo;

        PlayerPrefs.SetInt("StageClearInfo" + stageNo.ToString(), clearInfo);
    }

    public int stagePerformance1(int stageNo)
    {
        return m_stagePerformance1[stageNo];
    }

    public void stagePerformance1Update(int stageNo, int Performance)
    {
        m_stagePerformance1[stageNo] = Performance;
        PlayerPrefs.SetInt("StagePerformance1_" + stageNo.ToString(), Performance);

    }

    public int stagePerformance2(int stageNo)
    {
        return m_stagePerformance2[stageNo];
    }

    public void stagePerformance2Update(int stageNo, int Performance)
    {
        m_stagePerformance2[stageNo] = Performance;
        PlayerPrefs.SetInt("StagePerformance2_" + stageNo.ToString(), Performance);

    }

    public int stagePerformance3(int stageNo)
    {
        return m_stagePerformance3[stageNo];
    }

    public void stagePerformance3Update(int stageNo, int Performance)
    {
        m_stagePerformance3[stageNo] = Performance;
        PlayerPrefs.SetInt("StagePerformance3_" + stageNo.ToString(), Performance);

    }

    /// <summary>
    /// Unity calls Awake before OnEnable, so the singleton check runs before the data is loaded.
    /// The loads run again each time the component is re-enabled.
    /// </summary>
    void OnEnable()
    {
        SoundSetUp();
        StageClearSetUp();
        StagePerformanceSetUp();
    }

    // Use this for initialization
    void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public void SoundSetUp()
    {


        // saveデータがあるか検索する
        if (!PlayerPrefs.HasKey("BGMOnOff"))
        {
            PlayerPrefs.SetInt("BGMOnOff", 0);
        }

        // A stored value other than 0 or 1 leaves the field unchanged, which is false unless it
        // was set earlier.
        if (PlayerPrefs.GetInt("BGMOnOff") == 0)
        {
            m_SaveBGMOnOff = true;
        }
        else if (PlayerPrefs.GetInt("BGMOnOff") == 1)
        {
            m_SaveBGMOnOff = false;
        }


        if (!PlayerPrefs.HasKey("SEOnOff"))
        {
            PlayerPrefs.SetInt("SEOnOff", 0);
        }

        if (PlayerPrefs.GetInt("SEOnOff") == 0)
        {
            m_SaveSEOnOff = true;
        }
        else if (PlayerPrefs.GetInt("SEOnOff") == 1)
        {
            m_SaveSEOnOff = false;
        }
    }

    public void StageClearSetUp()
    {
        for (int i = 1; i <= FixedParameter.STAGE_NO_MAX; i++)
        {
            if (!PlayerPrefs.HasKey("StageClearInfo" + i.ToString()))
            {
                PlayerPrefs.SetInt("StageClearInfo" + i.ToString(), 0);
                // A first run gives stage 1 a clear value of 1 and every other stage 0. Existing
                // keys are read back as saved.
                if (i == 1)
                {
                    PlayerPrefs.SetInt("StageClearInfo" + i.ToString(), 1);
                }
            }

            m_stageClearInfo[i] = PlayerPrefs.GetInt("StageClearInfo" + i.ToString());
        }
    }

    //ステージ達成状況の取得と登録
    public void StagePerformanceSetUp()
    {
        // Each of the three performance values per stage defaults to 0 when its key is absent.
        for (int i = 1; i <= FixedParameter.STAGE_NO_MAX; i++)
        {
            if (!PlayerPrefs.HasKey("StagePerformance1_" + i.ToString()))
            {
                PlayerPrefs.SetInt("StagePerformance1_" + i.ToString(), 0);
            }

            m_stagePerformance1[i] = PlayerPrefs.GetInt("StagePerformance1_" + i.ToString());
            
            if (!PlayerPrefs.HasKey("StagePerformance2_" + i.ToString()))
            {
                PlayerPrefs.SetInt("StagePerformance2_" + i.ToString(), 0);
            }

            m_stagePerformance2[i] = PlayerPrefs.GetInt("StagePerformance2_" + i.ToString());

            if (!PlayerPrefs.HasKey("StagePerformance3_" + i.ToString()))
            {
                PlayerPrefs.SetInt("StagePerformance3_" + i.ToString(), 0);
            }

            m_stagePerformance3[i] = PlayerPrefs.GetInt("StagePerformance3_" + i.ToString());
        }
    }
}
