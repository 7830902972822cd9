using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One letter slot of the answer. It keeps the expected letter, the typed letter and the id of the
/// keyboard button that supplied it, so a click can hand that button back.
/// </summary>
[RequireComponent (typeof(Image))]
public class TypingBox : MonoBehaviour, IPointerClickHandler
{   
    //reference to its parent: KeyBoard
    public KeyBoard m_KeyBoard;
    public AudioSource A_Source;
    public AudioClip Clip;
    [HideInInspector]
    public string CorrectText = string.Empty;
    //text of this box
    private Text MyText;
    //id of button that put the character
    private int ButtonId = -1;
    //when the box is shwon
    private bool Shown;
    private Image m_Image;

    private void Awake()
    {
        //get the text component dont forget his first child
        MyText = GetComponentInChildren<Text>();
        MyText.text = string.Empty;

        // GetComponentInChildren checks this object first, and RequireComponent guarantees an
        // Image here, so this is the box's own Image.
        m_Image = GetComponentInChildren<Image>();
    }

    // Update is called once per frame
    void Update()
    {
	}
    //to init after setting all things
    public void initialize()
    {
        SetText(string.Empty, -1);
        Shown = false;
        m_Image.color = Color.white;
    }
    //setting what should be the correct
    public void SetCorrectText(char _ch)
    {
        CorrectText = _ch.ToString();
    }
    //is shown case mean revealed by the player
    public void SetShwon()
    {
        // A revealed box stays filled and ignores clicks, and IsAvailable returns false for it
        // from now on.
        Shown = true;
        //if shown the correct text will appear
        MyText.text = CorrectText;
        //we remove it from the tab to not duplicate one in the KeyBoard
        m_KeyBoard.RemoveShown(CorrectText);

        m_Image.color = Color.yellow;
    }
    //switch to another text start by assign the buttonId
    public void SetText(string _ch, int BId)
    {
        ButtonId = BId;
        MyText.text = _ch;
    }
    //getter
    public string GetText()
    {
        return MyText.text;
    }
    //check if the box is empty and not revealed
    public bool IsAvailable()
    {
        return !Shown && string.IsNullOrEmpty(MyText.text);
    }
    //check if the given text is correct
    public bool IsCorrect()
    {
        return MyText.text == CorrectText;
    }
    //to add button reset functionality
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        //cant reset if shown
        if(!Shown)
        {
            //null text it means there is nothing
            if(!string.IsNullOrEmpty(MyText.text))
            {
                //give back the button to the keyboard
                m_KeyBoard.ResetButton(ButtonId);
                //empty the text of this box
                MyText.text = string.Empty;
                // -1 means no keyboard button owns this box.
                ButtonId = -1;

                A_Source.PlayOneShot(Clip);
            }
        }
    }
}
