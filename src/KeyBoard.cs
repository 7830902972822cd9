/*
 * Fills a 16-button letter pad for the current question and forwards taps to the typing zone.
 * Initialize hides every button, then, unless the question is already answered, creatEntries puts
 * the answer's letters on spread-out buttons and fills the rest from Horouf. A tap that TypingZone
 * accepts hides its button, and ResetButton brings it back. PlayWinAnim slides the button
 * containers down for half a second, then calls QuestionManager.RightAnswer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Clasee Gerant le Clavier
public class KeyBoard : MonoBehaviour
{
	public QuestionManager manager;
	public Button[] m_Buttons;
	public TypingZone TypingName;
	public GameObject[] ButtonContainer;
	public Button HelpBtn;
	
	private bool PlayAnim = false;
	private float Timer = 0.0f;

	public string[] Horouf = { "ع", "ح", "ق", "ا", "ى", "ب", "د", "ض","ظ", "ذ", "ف", "غ",
								"ه", "ء", "ئ", "ؤ","ج", "ك", "خ", "ل","م", "ن", "ر", "ص",
								"ش", "س", "ط", "ث","ت", "ة", "و", "ي", "ز"};

	public float Speed = 200.0f;

	void Awake()
	{
		// Speed scales with screen height; for example, a 1200-pixel screen gives 400 units per
		// second.
		Speed *= Screen.height / 600f;
	}

	void Update()
	{
		if (PlayAnim)
		{
			for (int i = 0; i < ButtonContainer.Length; i++)
			{
				ButtonContainer[i].transform.position -= Speed * Time.deltaTime * Vector3.up;
			}

			Timer += Time.deltaTime;
			if (Timer > 0.5f)
			{
				manager.RightAnswer();

				PlayAnim = false;
			}
		}
	}

	public void Initialize(String _Name, int QuestId, bool _Answered)
	{
        Timer = 0.0f;
		PlayAnim = false;

		for (int i = 0; i < m_Buttons.Length; i++)
		{
			m_Buttons[i].gameObject.SetActive(false);
		}

		if (_Answered)
		{
			HelpBtn.interactable = false;
		}
		else
		{
			HelpBtn.interactable = true;
			creatEntries(_Name, QuestId + 4);
		}
	}

	public void OnButtonClicked(int Id)
	{
		Text txt = m_Buttons[Id].GetComponentInChildren<Text>();
		if(TypingName.PutCharacter(txt.text, Id))
		{
			m_Buttons[Id].gameObject.SetActive(false);
		}
	}

	public void ResetButton(int Id)
	{
        m_Buttons[Id].gameObject.SetActive(true);
	}

	public void PlayWinAnim()
	{
		PlayAnim = true;
	}

	void creatEntries(String _Name, int seed)
	{
		Text buttonText;
		// Letter i goes to slot (seed + Step·i) mod 16 and moves to the next free slot on a
		// collision, so the name may have at most 16 letters. For example, QuestId 2 gives seed 6,
		// and a 4-letter name has Step 2, so it uses slots 6, 8, 10 and 12.
		int Step = _Name.Length / 2;

		for (int i = 0; i < _Name.Length; i++)
		{
			int RandomId = (seed + Step * i) % 16;

			while (m_Buttons[RandomId].gameObject.activeSelf)
				RandomId = (RandomId + 1) % 16;

			m_Buttons[RandomId].gameObject.SetActive(true);
			buttonText = m_Buttons[RandomId].GetComponentInChildren<Text>();
			buttonText.text = "" + _Name[i];
		}

		for (int i = 0; i < 16; i++)
		{
			// Each still-hidden button gets a filler from Horouf at (seed + 3i) mod 33. Because
			// the seed comes from QuestId, a question always gets the same layout.
			int RandomId = (seed + 3 * i) % Horouf.Length;
			if (!m_Buttons[i].gameObject.activeSelf)
			{
				m_Buttons[i].gameObject.SetActive(true);
				buttonText = m_Buttons[i].GetComponentInChildren<Text>();
				buttonText.text = "" + Horouf[RandomId];
			}
		}

		// Zero offsets put the containers back in place after the win animation moved them.
		for (int i = 0; i < ButtonContainer.Length; i++)
		{
			RectTransform TmpTransform = (RectTransform)ButtonContainer[i].transform;
			TmpTransform.offsetMin = Vector2.zero;
			TmpTransform.offsetMax = Vector2.zero;
		}
	}

	public void RemoveShown(String ch)
	{
		// Hides only the first visible button with that letter, so duplicate letters are removed
		// one at a time.
		for (int i = 0; i < 16; i++)
		{
			if (m_Buttons[i].gameObject.activeSelf)
			{
				Text buttonText = m_Buttons[i].GetComponentInChildren<Text>();
				if (buttonText.text == ch)
				{
					m_Buttons[i].gameObject.SetActive(false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the index of the first visible button showing harf, or -1.
	/// </summary>
	public int FindButtonForHarf(string harf)
	{
		for (int i = 0; i < 16; i++)
		{
			if (m_Buttons[i].gameObject.activeSelf)
			{
				Text buttonText = m_Buttons[i].GetComponentInChildren<Text>();
				if (buttonText.text == harf)
				{
					return i;
				}
			}
		}

		return -1;
	}
}
