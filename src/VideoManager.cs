/*
 * Handles the rewarded-video offer. ShowVideo opens the offer popup, and AcceptShowVideo checks
 * network reachability before asking AdsManager to show the video with this GameObject.
 * OnRewardedVideoResponse turns the result code into gold or an error popup.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour
{
    public GameObject PopUpVideo;
    public GameObject PopUpNoInternet;
    public GameObject PopUpFailure;
    public UnityEngine.UI.Text Golds;
	// Use this for initialization
	void Start ()
    {
   }
    // Update is called once per frame
    void Update()
    {
    
    }

    public void ShowVideo()
    {
        PopUpVideo.SetActive(true);
    }

    public void AcceptShowVideo()
    {
        if (!IsConnectedToInternet())
        {
            ShowNoInternetPopUp();
            return;
        }

        // With no network at all, AdsManager is never called.
        AdsManager.SShowRewardBasedVideo(gameObject);
    }

    private void ShowNoInternetPopUp()
    {
        PopUpNoInternet.SetActive(true);
    }

    private void ShowFailurePopUp()
    {
        PopUpFailure.SetActive(true);
    }

    private bool IsConnectedToInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    //0 = rewarded, 1 = no internet, otherwise failure
    public void OnRewardedVideoResponse(int val)
    {
        if (val == 0)
        {
            // A completed video adds 100 gold, flags GameManager to save and refreshes the counter
            // text.
            GameManager.GoldScore += 100;
            GameManager.SaveGame = true;
            Golds.text = GameManager.GoldScore.ToString();
        }
        else if (val == 1)
        {
            ShowNoInternetPopUp();
        }
        else
        {
            ShowFailurePopUp();
        }
    }
}
