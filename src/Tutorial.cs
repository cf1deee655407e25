using UnityEngine;

/// <summary>
/// Tutorial pages over the main game. While a page is open the commute timer and the cameras wait.
/// </summary>
public class Tutorial : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_pages;       //チュートリアルページ(1番から)

    /// <summary>
    /// Shows page tutorialNo; 0 shows nothing.
    /// </summary>
    public void Open(int tutorialNo)
    {
        for (int i = 0; i < m_pages.Length; i++)
        {
            m_pages[i].SetActive(i == tutorialNo - 1);
        }
        SingletonMonoBehaviour<GameManager>.Instance.IsPlayingTutorial = tutorialNo > 0;
    }

    //閉じるボタン
    public void OnButtonDown()
    {
        Open(0);
    }
}
