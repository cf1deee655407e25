/*
 * Loads the gimmick definitions from the text resource GimmickInfo/gimmick into a fixed-size array
 * that other code reads through GimmickInfos. Awake sizes the array to
 * FixedParameter.GIMMICK_KIND_NUM and Start fills it. The data is therefore only available once
 * Start has run. Unity calls Awake before Start, so the array exists before parsing begins. Each
 * record spans nine lines: number, firing position, arrival position, space pairs, block pairs,
 * continuous flag, three continuous lines, and the gauge value.
 */
using UnityEngine;
using System;
using System.IO;

public class GimmickManager : SingletonMonoBehaviour<GimmickManager>
{
    private GimmickInfo[] m_gimmickInfos;

    public GimmickInfo[] GimmickInfos
    {
        get { return m_gimmickInfos; }
    }

    void Awake()
    {
        base.Awake();
        m_gimmickInfos = new GimmickInfo[FixedParameter.GIMMICK_KIND_NUM];
    }

    void Start()
    {
        LoadGimmickInfo();
    }

    /// <summary>
    /// Reads records in order until the text ends or GIMMICK_KIND_NUM records are stored, and slots
    /// past the last record stay null. A malformed number makes Int32.Parse or float.Parse throw,
    /// which ends the load.
    /// </summary>
    private void LoadGimmickInfo()
    {
        TextAsset result = Resources.Load("GimmickInfo/gimmick") as TextAsset;

        StringReader reader = new StringReader(result.text);

        int cnt = 0;

        while (reader.Peek() > -1)
        {
            if (cnt >= FixedParameter.GIMMICK_KIND_NUM) break;

            m_gimmickInfos[cnt] = new GimmickInfo();

            string lineStr = reader.ReadLine();

            m_gimmickInfos[cnt].no = Int32.Parse(lineStr);

            //発射口座標格納
            lineStr = reader.ReadLine();
            string[] text = lineStr.Split(','); 
            m_gimmickInfos[cnt].fire_pos = new Vector2(float.Parse(text[0]), float.Parse(text[1]));

            //到着点座標格納
            lineStr = reader.ReadLine();
            text = lineStr.Split(',');
            m_gimmickInfos[cnt].arrive_pos = new Vector2(float.Parse(text[0]), float.Parse(text[1]));

            //スペース座標格納
            lineStr = reader.ReadLine();
            text = lineStr.Split(',');
            // Each comma-separated pair becomes one Vector2, and the count is text.Length / 2, so
            // an odd trailing value is dropped: "1,2,3,4,5" gives (1,2) and (3,4). textCnt points
            // at the y of the current pair.
            m_gimmickInfos[cnt].space_pos = new Vector2[text.Length / 2];
            int textCnt = 1;
            for (int i = 0; i < (text.Length / 2); i++)
            {
                m_gimmickInfos[cnt].space_pos[i] = new Vector2(float.Parse(text[textCnt - 1]), float.Parse(text[textCnt]));
                textCnt += 2;
            }

            //ブロック座標格納
            lineStr = reader.ReadLine();
            text = lineStr.Split(',');
            m_gimmickInfos[cnt].block_pos = new Vector2[text.Length / 2];
            textCnt = 1;
            for (int i = 0; i < (text.Length / 2); i++)
            {
                m_gimmickInfos[cnt].block_pos[i] = new Vector2(float.Parse(text[textCnt - 1]), float.Parse(text[textCnt]));
                textCnt += 2;
            }

            //連続攻撃フラグ
            lineStr = reader.ReadLine();
            text = lineStr.Split(',');
            // Only a first field of exactly 1 enables the continuous data, and any other integer
            // reads as false.
            m_gimmickInfos[cnt].isContinuous = Int32.Parse(text[0]) == 1;

            //isContinuousがtrueのとき
            if (m_gimmickInfos[cnt].isContinuous)
            {
                //連続攻撃ポイント格納
                lineStr = reader.ReadLine();
                text = lineStr.Split(',');
                m_gimmickInfos[cnt].continuous_arrive_pos = new Vector2(float.Parse(text[0]), float.Parse(text[1]));

                //連続攻撃スペース格納
                lineStr = reader.ReadLine();
                text = lineStr.Split(',');
                m_gimmickInfos[cnt].continuous_space_pos = new Vector2[text.Length / 2];
                textCnt = 1;
                for (int i = 0; i < (text.Length / 2); i++)
                {
                    m_gimmickInfos[cnt].continuous_space_pos[i] = new Vector2(float.Parse(text[textCnt - 1]), float.Parse(text[textCnt]));
                    textCnt += 2;
                }

                //スライダー駆動ブロックなら飛ばす
                lineStr = reader.ReadLine();
                // The block line above is always consumed to keep the record's line count. For
                // gimmick number 2 it is not parsed, and continuous_block_pos is left unset.
                if (m_gimmickInfos[cnt].no != 2)
                {
                    //連続攻撃ブロック格納
                    text = lineStr.Split(',');
                    m_gimmickInfos[cnt].continuous_block_pos = new Vector2[text.Length / 2];
                    textCnt = 1;
                    for (int i = 0; i < (text.Length / 2); i++)
                    {
                        m_gimmickInfos[cnt].continuous_block_pos[i] = new Vector2(float.Parse(text[textCnt - 1]), float.Parse(text[textCnt]));
                        textCnt += 2;
                    }
                }
            }
            else
            {
                // Skips the three continuous lines so the record stays nine lines long and the
                // gauge line below is read from the right place.
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
            }

            //ENゲージ読み込み
            lineStr = reader.ReadLine();
            m_gimmickInfos[cnt].ex_gauge = Int32.Parse(lineStr);

            cnt++;
        }

    }
}
