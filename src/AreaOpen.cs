/*
 * Shows the area objects at indexes 1 to 4 when stage 10, 20, 30 or 40 has a clear value above 1,
 * and hides them otherwise.
 */
using UnityEngine;

public class AreaOpen : MonoBehaviour {

	[SerializeField]
	private GameObject[] m_areaObjs;

	//-----------------------------------------------------------
	void Start () 
	{
		SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
		// Index 0 of m_areaObjs is never read, so the array needs at least five entries.
		for(int i = 1; i < 5; i++)
		{
			if(saveData.stageClearInfo(10 * i) > 1)
			{
				m_areaObjs[i].SetActive(true);
			}
			else
			{
				m_areaObjs[i].SetActive(false);
			}
		}
	}
}
