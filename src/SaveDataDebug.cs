/*
 * Debug actions that rewrite saved progress in PlayerPrefs and then rerun SaveDataManager's sound,
 * clear and performance setup. One action wipes everything, one marks all stages, and one marks
 * stages 1 to 30.
 */
using UnityEngine;

public class SaveDataDebug : MonoBehaviour 
{
	public void SaveDataAllReset()
	{
		// DeleteAll removes every PlayerPrefs key of the game, not only the keys written below.
		PlayerPrefs.DeleteAll();
		Debug.Log("reset");

		// セーブデータを初期化.
		SingletonMonoBehaviour<SaveDataManager>.Instance.SoundSetUp();
		SingletonMonoBehaviour<SaveDataManager>.Instance.StageClearSetUp();
		SingletonMonoBehaviour<SaveDataManager>.Instance.StagePerformanceSetUp();
	}


	public void SaveDataAllUpdate()
	{
		// Both sound settings are stored as 0.
		PlayerPrefs.SetInt("BGMOnOff", 0);
		PlayerPrefs.SetInt("SEOnOff", 0);

		for(int i = 1; i <= FixedParameter.STAGE_NO_MAX; i++)
		{
			// Each stage gets clear value 2 and all three performance flags set to 1, using the
			// stage number as the key suffix, for example "StageClearInfo5".
			PlayerPrefs.SetInt("StageClearInfo" + i, 2);
			PlayerPrefs.SetInt("StagePerformance1_" + i, 1);
			PlayerPrefs.SetInt("StagePerformance2_" + i, 1);
			PlayerPrefs.SetInt("StagePerformance3_" + i, 1);
		}

		// セーブデータを初期化.
		SingletonMonoBehaviour<SaveDataManager>.Instance.SoundSetUp();
		// Each method calls the three SetUp methods only after its PlayerPrefs writes.
		SingletonMonoBehaviour<SaveDataManager>.Instance.StageClearSetUp();
		SingletonMonoBehaviour<SaveDataManager>.Instance.StagePerformanceSetUp();

		Debug.Log("updata");
	}


    public void SaveData3AreaUpdate()
	{
		// The stage range is fixed at 1 to 30, and the sound keys are left untouched.
		for(int i = 1; i <= 30; i++)
		{
			PlayerPrefs.SetInt("StageClearInfo" + i, 2);
			PlayerPrefs.SetInt("StagePerformance1_" + i, 1);
			PlayerPrefs.SetInt("StagePerformance2_" + i, 1);
			PlayerPrefs.SetInt("StagePerformance3_" + i, 1);
		}

		// セーブデータを初期化.
		SingletonMonoBehaviour<SaveDataManager>.Instance.SoundSetUp();
		SingletonMonoBehaviour<SaveDataManager>.Instance.StageClearSetUp();
		SingletonMonoBehaviour<SaveDataManager>.Instance.StagePerformanceSetUp();
	}
}
