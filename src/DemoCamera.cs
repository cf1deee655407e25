/*
 * Plays an intro pan. If the goal lies beyond x 19, the camera starts 9 units left of the goal,
 * waits 3 seconds, then steps 0.5 units left per frame (not per second). It deactivates demoCam on
 * reaching INIT_CAMERA_POS. Otherwise demoCam is deactivated at once.
 */
using UnityEngine;

public class DemoCamera : MonoBehaviour {
	public GameObject demoCam;
	// Use this for initialization
	void Start () {
		transform.position = FixedParameter.INIT_CAMERA_POS;
        goal_pos = SingletonMonoBehaviour<StageManager>.Instance.GoalPosition;
        Debug.Log(goal_pos.x);
        if (goal_pos.x <= 19f)
        {
            demoCam.SetActive(false);
        }
        else
        {
            transform.position = new Vector3(goal_pos.x - 9, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
        }
        
	}

    Vector2 goal_pos;
    float wait = 3.0f;
	// Update is called once per frame
	void Update () {
        wait -= Time.deltaTime;
        if(0f >= wait)
        {
            transform.position = new Vector3(transform.position.x - 0.5f, FixedParameter.INIT_CAMERA_POS.y, FixedParameter.INIT_CAMERA_POS.z);
            if (transform.position == FixedParameter.INIT_CAMERA_POS)
            {
                demoCam.SetActive(false);
            }
        }
	}
}
