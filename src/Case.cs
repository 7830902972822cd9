/*
 * A grid cell that slides in from off-centre to its layout position, reports pointer entry to its
 * Grid for selection, fades a selection overlay and pulses its scale when its letter is revealed.
 * Update runs at most one phase per frame, in priority order: first-frame setup, enter slide, exit
 * slide, delay countdown, overlay fade, then scale pulse. A delayed selection registers with the
 * Grid and unregisters once its fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class Case : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler  {
	
	public int IDX = -1, IDY = -1;
	public int IDQuestionH = -1, IDQuestionV = -1;

	public string Harf = string.Empty;

	public int IdGQuestionH = -1, IdGQuestionV = -1;

	public Image SelectImage;

	public Grid Manager;

	private Text m_Text;
	private Image m_Image;
	private float DelayTimer;

	public float Spped = 1.0f;
	public float SppedDealy = 0.1f;

	private bool Selected;
	private bool PointerIn;
	private bool IsDelayed;

	private float ColorTimer = 1.0f;
	private bool FirstFrame = true;


	public bool PlayAnimExit = false;
	private bool PlayAnimEnter = true;
	public float SpeedPos = 0.1f;


	private float AnimTimer;

	private Vector3 InitialPos; 
	private Vector3 Direction;


	void Awake()
	{
		m_Text = GetComponentInChildren<Text>();
		m_Image = GetComponent<Image>();
		// Scales movement to screen height, so 0.1 becomes 0.2 at a height of 1200 pixels.
		SpeedPos *= Screen.height/600.0f;
	}
	
	void Update()
	{
		if (FirstFrame) {
			FirstFrame = false;
			SetInitialPos();
		} else if (PlayAnimEnter) {
			transform.position -= Direction * SpeedPos * 60 * Time.deltaTime;
			Vector3 Diff = transform.position - InitialPos;
			// A non-positive dot product means the cell has reached or passed its start point
			// along Direction, so it snaps there and stops.
			if(Vector3.Dot(Diff, Direction) <= 0.0f)
			{
				PlayAnimEnter = false;
				transform.position = InitialPos;
			}
		} else if (PlayAnimExit) {
			// The exit slide has no end check and keeps moving outward.
			transform.position += Direction * SpeedPos * 60 * Time.deltaTime;
		} else if (DelayTimer > 0.0f) {
			DelayTimer -= Time.deltaTime;
			if (DelayTimer <= 0.0f) {
				DelayTimer = 0.0f;
			}
		} else if (ColorTimer < 1.0f) {

			ColorTimer += Spped * Time.deltaTime;
			if(ColorTimer >= 1.0f)
			{
				ColorTimer = 1.0f;
				if(IsDelayed) {
					Manager.RemoveFromDelayed();
					IsDelayed = false;
				}
			}

			// Selecet sets ColorTimer to 0.25, so selecting fades alpha from 0.25 to 1 and
			// deselecting from 0.75 to 0.
			Color C = SelectImage.color;
			if(Selected)
				C.a = ColorTimer;
			else
				C.a = 1.0f - ColorTimer;
			SelectImage.color = C;

		} else if (AnimTimer > 0.0f) {

			// AnimTimer falls from 2 to 1, growing the scale from 1.0 to 1.25, then from 1 to 0,
			// shrinking it back to 1.0.
			if (AnimTimer > 1.0f) {
				AnimTimer -= 2.0f * Spped * Time.deltaTime;
				if (AnimTimer <= 1.0f) {
					AnimTimer = 1.0f;
				}
				transform.localScale = Vector3.one * (1.5f - 0.25f * AnimTimer);
			} else if(AnimTimer > 0.0f) {
				AnimTimer -= 2.0f * Spped * Time.deltaTime;
				if (AnimTimer <= 0.0f) {
					AnimTimer = 0.0f;
				}
				transform.localScale = Vector3.one * (1.0f + 0.25f * AnimTimer);
			}
		}
	}

	public void SetHarf(string _harf , bool Isanswered)
	{
		Harf = _harf;

		if (m_Text == null) {
			m_Text = GetComponentInChildren<Text>();
		}
		m_Text.text = Harf;
		ShowHarf(Isanswered, false);
	}

	public void ShowHarf(bool Val, bool _playAnim)
	{
		m_Text.enabled = Val;
		if (Val) {
			if(_playAnim) {
				AnimTimer = 2.0f;
			}
			m_Image.color = new Color(1.0f, 0.666f, 0.156f, 1.0f);
		}
	}

	public bool IsShown()
	{
		return m_Text.enabled;
	}


	#region IPointerEnterHandler implementation
	public void OnPointerEnter (PointerEventData eventData)
	{
		// PointerIn stops repeated additions until the pointer leaves, and input is ignored while
		// sliding.
		if (!PointerIn && !PlayAnimEnter && !PlayAnimExit) {
			PointerIn = true;
			Manager.AddToSelection (this);
		}
	}
	#endregion

	#region IPointerExitHandler implementation
	public void OnPointerExit (PointerEventData eventData)
	{
		if (PointerIn && !PlayAnimEnter && !PlayAnimExit) {
			PointerIn = false;
		}
	}
	#endregion

	public void Selecet(bool val)
	{
		if (Selected != val) {
			Selected = val;
			ColorTimer = 0.25f;
		}
	}
	
	public void DelayedSelecet(int val , bool Bval)
	{
		if (val > 0) {
			Manager.AddToDelayed();
			// For example, val 3 with SppedDealy 0.1 waits 0.3 seconds before the fade, because
			// the delay branch runs first in Update.
			DelayTimer = SppedDealy * val;
			IsDelayed = true;
		}
		Selecet (Bval);
	}

	public void SetInitialPos()
	{
		InitialPos = transform.position;
		Vector3 center = InitialPos;

		center.x = Screen.width * 0.5f;
		center.y = Screen.height * 0.5f;

		Direction = InitialPos - center;
		Direction.Normalize();

		// The cell starts outward from its slot by a quarter of half the screen height.
		transform.position = InitialPos + Direction * center.y * 0.25f;
	}
}
