/*
 * Persists bool arrays in PlayerPrefs by key presence: element i of StrId uses key StrId_i, which
 * exists holding 1 for true and is absent for false. SaveBools writes or deletes keys, and
 * ResetBools clears both the array and the keys.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
	}
	
	// Update is called once per frame
	void Update () {
	}
    //Loads Bools saved to Player Prefs
    public void LoadBools(string StrId, ref bool[] BB)
    {
        for (int i = 0; i < BB.Length; ++i)
        {
            // Only existence counts, so a key holding any value loads as true.
            if (PlayerPrefs.HasKey(StrId + "_" + i.ToString()))
            {
                BB[i] = true;
            }
            else
            {
                BB[i] = false;
            }
        }
    }

    //SaveBool to shared preferences
    public void SaveBools(string StrId, bool[] BB)
    {
        for (int i = 0; i < BB.Length; ++i)
        {
            if (BB[i])
            {
                PlayerPrefs.SetInt(StrId + "_" + i.ToString(), 1);
            }
            else if (PlayerPrefs.HasKey(StrId + "_" + i.ToString()))
            {
                PlayerPrefs.DeleteKey(StrId + "_" + i.ToString());
            }
            
        }
    }

    public void ResetBools(string StrId, ref bool[] BB)
    {
        for (int i = 0; i < BB.Length; ++i)
        {
            BB[i] = false;
            PlayerPrefs.DeleteKey(StrId + "_" + i.ToString());
        }
    }
}
