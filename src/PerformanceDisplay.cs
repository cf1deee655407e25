/*
 * Lights up to three performance images for the stage whose number is this object's name. Each
 * image is hidden at start, and an image is turned white only when SaveDataManager reports a value
 * of exactly 1 for its flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerformanceDisplay : MonoBehaviour {

	private Image img1;
	private Image img2;
	private Image img3;

	void Start()
	{
		// White with zero alpha hides an image but leaves it in the layout.
		Color transparent = new Color(1f, 1f, 1f, 0f);       
	           
		img1 = this.gameObject.transform.FindChild("Performance1").GetComponent<Image>();
		img2 = this.gameObject.transform.FindChild("Performance2").GetComponent<Image>();
		img3 = this.gameObject.transform.FindChild("Performance3").GetComponent<Image>();

		img1.color = transparent;
		img2.color = transparent;
		img3.color = transparent;

	
		// The object name must be an integer; for example, an object named "12" reads stage 12,
		// and a name like "Stage12" makes int.Parse throw.
		int stageNum = int.Parse( gameObject.name );
		if( SingletonMonoBehaviour<SaveDataManager>.Instance.stagePerformance1(stageNum) == 1 )
		{
			img1.color = Color.white;
		}

		if( SingletonMonoBehaviour<SaveDataManager>.Instance.stagePerformance2(stageNum) == 1 )
		{
			img2.color = Color.white;
		}

		if( SingletonMonoBehaviour<SaveDataManager>.Instance.stagePerformance3(stageNum) == 1 )
		{
			img3.color = Color.white;
		}


	}

}
