using UnityEngine;

public class ToMailApp:MonoBehaviour 
{

    //--------------------------------------
	public void OnButtonDown()
    {
        // The post text is URL-escaped so its spaces, '#' and non-ASCII characters survive in the
        // query string.
        Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("Extreme!!!! #TheExtreme出社"));
    }
}
