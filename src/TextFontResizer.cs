using UnityEngine;
using UnityEngine.UI;

public class TextFontResizer : MonoBehaviour
{
    Text m_Text;
	// Use this for initialization
	void Awake ()
    {
        m_Text = GetComponent<Text>();

        float CurrRatio = (float)Screen.width / Screen.height;        

        // The size is unchanged at aspect 0.5619335. At 0.75 the font shrinks to about three
        // quarters, truncated to an int.
        m_Text.fontSize = (int)(m_Text.fontSize * (0.5619335f / CurrRatio));
	}
	
	// Update is called once per frame
	void Update () {
	}
}
