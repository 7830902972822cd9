/*
 * Lays out the answer boxes for one celebrity name and judges the player's letters. Initialize
 * places one or two rows of TypingBox objects with anchor values and gives each box its expected
 * character, the name running from the highest box index down. It also re-marks letters already
 * revealed. PutCharacter fills the next empty box in that order and, when the last box is filled,
 * plays a right or wrong sound. RemoveHarf reveals the next letter through PutCharacter and
 * reports its position to the grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class TypingZone : MonoBehaviour
{
    //line1
    public Image Zone1;
    /// <summary>
    /// Row one; in the one-row split layout it holds both words with an empty gap box between them.
    /// </summary>
    public TypingBox[] BoxZone1;
    //line2
    public Image Zone2;
    public TypingBox[] BoxZone2;
    //keyboard reference
    public KeyBoard KBoard;
    public Grid mGrid;
    public GameObject PopUpVideo;
    public AudioSource A_Source;
    public AudioClip ClipRight;
    public AudioClip ClipWrong;

    /// <summary>
    /// First and second word lengths from the last Initialize; NbChar2 stays 0 for a single word,
    /// which RemoveHarf checks.
    /// </summary>
    private int NbChar1;
    private int NbChar2;
   
    private void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    //setting the positions of the boxes
    public void Initialize(string _Name,int _fassila,System.Collections.Generic.List<int> _shown)
    {
        // _shown lists revealed positions numbered over the whole name in box order without the
        // gap: the second word takes 0..NbChar2-1 and the first word follows. Entries must be
        // ascending, since the matching pointer only moves forward.
        NbChar1 = 0;
        NbChar2 = 0;
        //shown count
        int Shwon = 0;
        //no shon yet
        if(_shown.Count > 0)
        {
            // Shwon is the index in _shown of the next position to match; -1 means none are left.
            Shwon = 0;
        }
        else
        {
            Shwon = -1;
        }
        //disable every box then init it
        foreach(TypingBox box in BoxZone1)
        {
            // Every box in both rows is hidden and reset to empty, unrevealed and white, so
            // nothing from the previous name survives; only the needed boxes are reactivated.
            box.gameObject.SetActive(false);

            box.initialize();
        }
        
        foreach(TypingBox box in BoxZone2)
        {
            box.gameObject.SetActive(false);

            box.initialize();
        }
        //begin with the name length
        NbChar1 = _Name.Length;
        //it have a fassila then the code get risky
        if (_fassila != 0)
        {
            // _fassila is the length of the first word, and the rest is the second word with no
            // separator stored. Example: a 7-character name with _fassila 3 gives NbChar1 3 and
            // NbChar2 4.
            NbChar2 = NbChar1 - _fassila;
            NbChar1 = _fassila;
            //total lenght bellow 10 means the width of the type box is changing and the we need one line
            if(NbChar1 + NbChar2 < 10)
            {
                //only one line enabled
                Zone2.enabled = false;
                //one rect for all
                RectTransform myRect = Zone1.rectTransform;
                
                //algorithm to set the middle poin if 5 it revert to  the center
                float xLeft = (10 - (NbChar1 + NbChar2 + 1)) / 10.0f * (1.0f - 0.0f) * (1.0f / 2.0f);
                // Each slot is 0.1 wide and a row fits 10. xLeft centres the letters plus one gap
                // slot: with 3 + 4 letters that is 8 slots, xLeft = (10 - 8) / 10 * 0.5 = 0.1, and
                // the row spans 0.1 to 0.9.
                float xRight = 1.0f - xLeft;
                //new points
                Vector2 leftBot = new Vector2(xLeft, 0.255f);
                Vector2 rightTop = new Vector2(xRight, 0.745f);
                //setting the row rect
                myRect.anchorMin = leftBot;
                myRect.anchorMax = rightTop;
                //to not be offset
                myRect.sizeDelta = Vector2.zero;
                //for each letter of the first fassila
                for(int i = 0; i < NbChar2; i++)
                {
                    //enable its game object
                    BoxZone1[i].gameObject.SetActive(true);
                    //update the leftbot
                    leftBot = new Vector2(xLeft + (i * 0.1f), 0.255f);
                    // Box i takes slot i and character L-1-i (L = NbChar1 + NbChar2), so these low
                    // boxes hold the second word reversed. With 3 + 4 letters, box 0 gets the last
                    // character and box 3 the fourth.
                    rightTop = new Vector2(xLeft + ((i+1) * 0.1f),  0.745f);
                    //set again
                    myRect = BoxZone1[i].transform as RectTransform;
                    myRect.anchorMin = leftBot;
                    myRect.anchorMax = rightTop;
                    myRect.sizeDelta = Vector2.zero;
                    //correct letter
                    BoxZone1[i].SetCorrectText(_Name[NbChar2+ NbChar1 - 1 - i]);
                    //we found one that shown
                    if(Shwon != -1 && _shown[Shwon] == i)
                    {
                        // After the last entry matches, the pointer becomes -1, so _shown is never
                        // indexed past its end.
                        BoxZone1[i].SetShwon();
                        Shwon++;

                        if(Shwon >= _shown.Count)
                        {
                            Shwon = -1;
                        }
                    }
                }
                //for the second word all the same
                for (int i = NbChar2 + 1; i < NbChar2 + NbChar1 + 1; i++)
                {
                    // Box NbChar2 stays hidden as the gap. Box i holds character L - i, so with 3
                    // + 4 letters, boxes 5, 6 and 7 get characters 2, 1 and 0.
                    BoxZone1[i].gameObject.SetActive(true);

                    leftBot = new Vector2(xLeft + (i * 0.1f), 0.255f);
                    rightTop = new Vector2(xLeft + ((i + 1) * 0.1f), 0.745f);

                    myRect = BoxZone1[i].transform as RectTransform;
                    myRect.anchorMin = leftBot;
                    myRect.anchorMax = rightTop;
                    myRect.sizeDelta = Vector2.zero;
                    BoxZone1[i].SetCorrectText(_Name[(NbChar2 + NbChar1) - i]);
                    // Positions past the gap are one lower than the box index, since the gap has
                    // no position.
                    if (Shwon != -1 && _shown[Shwon] == i - 1)
                    {
                        BoxZone1[i].SetShwon();
                        Shwon++;

                        if (Shwon >= _shown.Count)
                        {
                            Shwon = -1;
                        }
                    }
                }
            }
            else//two lines
            {
                
                // Two rows: Zone1 in the top half takes the first word and Zone2 the bottom half
                // the second. Positions below NbChar2 belong to Zone2. With ascending entries
                // their count is also the index of the first Zone1 entry, and it is kept in
                // Preshown.
                int Preshown = 0;
                if (Shwon != -1)
                {
                    for(int i = 0; i < _shown.Count; ++i)
                    {
                        if(_shown[i] < NbChar2)
                        {
                            Shwon++;
                        }
                    }
                }
                Preshown = Shwon;

                // If every revealed position is in Zone2, Zone1 has nothing to match.
                if (Shwon >= _shown.Count)
                {
                    Shwon = -1;
                }

                RectTransform myRect = Zone1.rectTransform;

                // Each row is centred for its own length; e.g. a 6-letter first word gives xLeft =
                // (10 - 6) / 10 * 0.5 = 0.2.
                float xLeft = (10 - NbChar1) / 10.0f * (1.0f - 0.0f) * (1.0f / 2.0f);
                float xRight = 1.0f - xLeft;
                Vector2 leftBot = new Vector2(xLeft, 0.51f);
                Vector2 rightTop = new Vector2(xRight, 1.0f);
                myRect.anchorMin = leftBot;
                myRect.anchorMax = rightTop;
                myRect.sizeDelta = Vector2.zero;

                for (int i = 0; i < NbChar1; i++)
                {
                    BoxZone1[i].gameObject.SetActive(true);

                    leftBot = new Vector2(xLeft + (i * 0.1f), 0.51f);
                    rightTop = new Vector2(xLeft + ((i + 1) * 0.1f), 1.0f);

                    myRect = BoxZone1[i].transform as RectTransform;
                    myRect.anchorMin = leftBot;
                    myRect.anchorMax = rightTop;
                    myRect.sizeDelta = Vector2.zero;
                    // Box NbChar1-1 gets the first character, so the top row also reads from its
                    // highest box down.
                    BoxZone1[i].SetCorrectText(_Name[NbChar1 - 1 - i]);

                    // Zone1 boxes are numbered after all Zone2 positions, hence NbChar2 + i.
                    if (Shwon != -1 && _shown[Shwon] == NbChar2 +i)
                    {
                        BoxZone1[i].SetShwon();
                        Shwon++;

                        if (Shwon >= _shown.Count)
                        {
                            Shwon = -1;
                        }
                    }
                }

                // Zone2 rescans _shown from the start, because its entries are the first Preshown
                // ones.
                Shwon = (_shown.Count > 0) ? 0 : -1;
                Zone2.enabled = true;
                myRect = Zone2.rectTransform;

                xLeft = (10 - NbChar2) / 10.0f * (1.0f - 0.0f) * (1.0f / 2.0f);
                xRight = 1.0f - xLeft;
                leftBot = new Vector2(xLeft, 0.0f);
                rightTop = new Vector2(xRight, 0.49f);
                myRect.anchorMin = leftBot;
                myRect.anchorMax = rightTop;
                myRect.sizeDelta = Vector2.zero;

                for (int i = 0; i < NbChar2; i++)
                {
                    BoxZone2[i].gameObject.SetActive(true);

                    leftBot = new Vector2(xLeft + (i * 0.1f), 0.0f);
                    rightTop = new Vector2(xLeft + ((i + 1) * 0.1f), 0.49f);

                    myRect = BoxZone2[i].transform as RectTransform;
                    myRect.anchorMin = leftBot;
                    myRect.anchorMax = rightTop;
                    myRect.sizeDelta = Vector2.zero;
                    // Box NbChar2-1 gets the second word's first character, at name index NbChar1.
                    BoxZone2[i].SetCorrectText(_Name[NbChar1 + NbChar2 - 1 - i]);

                    if (Shwon != -1 && _shown[Shwon] == i)
                    {
                        BoxZone2[i].SetShwon();
                        Shwon++;

                        // Stopping at Preshown keeps the scan within the Zone2 entries.
                        if (Shwon >= Preshown)
                        {
                            Shwon = -1;
                        }
                    }
                }
            }

        }
        else//single word code is simpler
        {
            // Without a split the name uses one centred row of BoxZone1 with no gap. Box i holds
            // character NbChar1-1-i and position i, so the name length must not exceed
            // BoxZone1.Length.
            Zone2.enabled = false;

            RectTransform myRect = Zone1.rectTransform;

            float xLeft = (10 - NbChar1) / 10.0f * (1.0f - 0.0f) * (1.0f / 2.0f);
            float xRight = 1.0f - xLeft;
            Vector2 leftBot = new Vector2(xLeft, 0.255f);
            Vector2 rightTop = new Vector2(xRight, 0.745f);
            myRect.anchorMin = leftBot;
            myRect.anchorMax = rightTop;
            myRect.sizeDelta = Vector2.zero;

            for (int i = 0; i < NbChar1; i++)
            {
                BoxZone1[i].gameObject.SetActive(true);

                leftBot = new Vector2(xLeft + (i * 0.1f), 0.255f);
                rightTop = new Vector2(xLeft + ((i + 1) * 0.1f), 0.745f);

                myRect = BoxZone1[i].transform as RectTransform;
                myRect.anchorMin = leftBot;
                myRect.anchorMax = rightTop;
                myRect.sizeDelta = Vector2.zero;
                BoxZone1[i].SetCorrectText(_Name[NbChar1 - 1 - i]);
                if (Shwon != -1 && _shown[Shwon] == i)
                {
                    BoxZone1[i].SetShwon();
                    Shwon++;

                    if (Shwon >= _shown.Count)
                    {
                        Shwon = -1;
                    }
                }
            }
        }
    }
    //return false if there is no empty box
    public bool PutCharacter(string ch, int IdButton)
    {
        // These count every active box and those whose text equals the expected character.
        // Revealed boxes count as correct because SetShwon wrote the expected text into them.
        int totalChars = 0;
        int correctChars = 0;
        //put the given character in the first empty box starting with the first line if it's fassila
        bool retVal = false;
        // Stays true only if no empty box remains after the one just filled, i.e. this letter
        // completed the answer.
        bool ValidLastChar = true;
        int n = BoxZone1.Length;
        // Descending indices fill the box holding the earliest unfilled character of the name
        // first; inactive boxes such as the gap are skipped, and Zone1 always comes before Zone2.
        for(int i = n - 1; i >= 0; i--)
        {
            if(BoxZone1[i].gameObject.activeSelf)
            {
                totalChars++;
                //availble = doesn't have any characters yet
                if(BoxZone1[i].IsAvailable())
                {
                    if(!retVal)
                    {
                        BoxZone1[i].SetText(ch, IdButton);
                        if(BoxZone1[i].IsCorrect())
                        {
                            correctChars++;
                        }
                        retVal = true;
                    }
                    else
                    {
                        ValidLastChar = false;
                    }
                }else if(BoxZone1[i].IsCorrect())
                {
                    correctChars++;
                }
            }
        }

        n = BoxZone2.Length;
        for (int i = n - 1; i >= 0; i--)
        {
            if (BoxZone2[i].gameObject.activeSelf)
            {
                totalChars++;

                if (BoxZone2[i].IsAvailable())
                {
                    if (!retVal)
                    {
                        BoxZone2[i].SetText(ch, IdButton);
                        if (BoxZone2[i].IsCorrect())
                        {
                            correctChars++;
                        }
                        retVal = true;
                    }
                    else
                    {
                        ValidLastChar = false;
                    }
                }else if(BoxZone2[i].IsCorrect())
                {
                    correctChars++;

                    
                }
            }
        }
        // Sounds play only when the placed letter filled the last empty box. Example: 5 active
        // boxes with one wrong letter give correctChars 4 of 5 and the wrong clip.
        if(retVal && ValidLastChar)// that's mean the last char added
        {
            if(correctChars == totalChars)
            {
                A_Source.PlayOneShot(ClipRight);
                
                KBoard.PlayWinAnim();
                
            }else
            {
                A_Source.PlayOneShot(ClipWrong);
            }
        }
        // False means no active box was empty, and then no sound plays.
        return retVal;
    }
    //first char that not put in Typing Box shown it
    public void RemoveHarf()
    {
        // At least 20 gold is needed; otherwise only the video popup opens.
        if (GameManager.GoldScore < 20)
        {
            PopUpVideo.SetActive(true);
            return;
        }
        string CorrectHarf = string.Empty;
        int nCorrectBoxIdx1 = -1;
        int nCorrectBoxIdx2 = -1;

        int n = BoxZone1.Length;
        for (int i = n - 1; i >= 0; i--)
        {
            // Finds the first empty, unrevealed active box in PutCharacter's order. The
            // empty-CorrectHarf test keeps the first hit, so Zone2 is used only when Zone1 has
            // none.
            if (BoxZone1[i].gameObject.activeSelf && BoxZone1[i].IsAvailable() && string.IsNullOrEmpty(CorrectHarf))
            {
                CorrectHarf = BoxZone1[i].CorrectText;
                nCorrectBoxIdx1 = i;
            }
        }

        n = BoxZone2.Length;
        for (int i = n - 1; i >= 0; i--)
        {
            if (BoxZone2[i].gameObject.activeSelf && BoxZone2[i].IsAvailable() && string.IsNullOrEmpty(CorrectHarf))
            {

                CorrectHarf = BoxZone2[i].CorrectText;
                nCorrectBoxIdx2 = i;

            }
        }

        if (!string.IsNullOrEmpty(CorrectHarf))
        {
            // PutCharacter runs before SetShwon. It fills this same box, being the first empty
            // one, and may play the completion sound; revealing first would make the box
            // unavailable and send the letter to the next box.
            PutCharacter(CorrectHarf, KBoard.FindButtonForHarf(CorrectHarf));
            if (nCorrectBoxIdx1 != -1)
            {
                BoxZone1[nCorrectBoxIdx1].SetShwon();
                // The grid gets Initialize's position numbering: the box index for a single word
                // or before the gap, minus one past the gap, and NbChar2 plus the index for a top
                // row. Example: split 3 + 4 in one row, box 6 maps to 5.
                if (NbChar2 == 0 || NbChar1 + NbChar2 < 10)
                {
                    if (NbChar2 == 0 || nCorrectBoxIdx1 < NbChar2)
                    {
                        mGrid.ShowSpecialCase(nCorrectBoxIdx1);
                    }
                    else
                    {
                        mGrid.ShowSpecialCase(nCorrectBoxIdx1 - 1);
                    }
                }
                else
                {
                    mGrid.ShowSpecialCase(NbChar2 + nCorrectBoxIdx1);
                }
            }
            else
            {
                BoxZone2[nCorrectBoxIdx2].SetShwon();
                // Zone2 boxes keep their own index as their position.
                mGrid.ShowSpecialCase(nCorrectBoxIdx2);
            }
        }
     }
}
