/*
 * Spawns the demo camera and keeps the main Camera component off until the demo instance is
 * inactive in the hierarchy; once enabled, it is not switched off again.
 */
using UnityEngine;

public class TestCamera : MonoBehaviour
{
	public GameObject demoCam;
	public GameObject mainCam;
	private GameObject demo;
	// Use this for initialization
	void Start () {
		demo = Instantiate (demoCam);
		demo.SetActive (true);
		mainCam.SetActive (true);
		mainCam.GetComponent<Camera> ().enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if(!mainCam.GetComponent<Camera>().enabled)
		{
			if(demo.activeInHierarchy)
			{
				mainCam.GetComponent<Camera> ().enabled = false;
			}
			else if(!demo.activeInHierarchy)
			{
				mainCam.GetComponent<Camera> ().enabled = true;
			}
		}
	}
}
