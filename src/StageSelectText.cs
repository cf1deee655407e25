/*
 * Logs the text of the Text component on this object to the console.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectText : MonoBehaviour 
{
	public void TextGet()
    {
        Text text = GetComponent<Text>();

		Debug.Log(text.text);
    }
}
