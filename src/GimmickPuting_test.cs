using UnityEngine;

public class GimmickPuting_test : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // R reloads the gimmick test scene.
        if (Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel("GimmickPutting_test");
        }
    }
}
