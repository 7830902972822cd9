/*
 * Grows the drawing from half to full scale over half a second after StartShow, with a sound.
 * InitImage sets half scale without restarting the growth.
 */
using UnityEngine;
using UnityEngine.UI;

// Classe Gerant l'apparition du Dessin
public class ImageAnimation : MonoBehaviour
{
	public Image m_Image;
	public AudioSource mAudio;
	public AudioClip mClip;

    private float Timer = 0.5f;

    void Awake()
    {
    }

    void Update()
    {
        if (Timer < 1.0f)
        {
			Timer += Time.deltaTime;
			// Clamping makes the final scale exactly 1.
			if (Timer >1.0f)
			{
				Timer = 1.0f;
			}
            transform.localScale = new Vector3(Timer, Timer, Timer);
        }
    }

	public void StartShow()
	{
		Timer = 0.5f;
		mAudio.PlayOneShot(mClip);
	}

	public void InitImage()
	{
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}
}
