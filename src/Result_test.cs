/*
 * On start, builds stage 1 and immediately puts GameManager into its goal state.
 */
using UnityEngine;

public class Result_test : MonoBehaviour {

    // Use this for initialization
    void Start () {

        SingletonMonoBehaviour<StageManager>.Instance.CreateStage(1);
        SingletonMonoBehaviour<GameManager>.Instance.Goal();

    }
}
