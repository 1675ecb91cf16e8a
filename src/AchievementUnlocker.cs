/*
 * Maps unlocked-gun flags to Play Games achievements. The unlocked-guns PlayerPrefs string is read
 * one character per gun, and each of ten fixed positions that holds '1' unlocks its own
 * achievement.
 */
using UnityEngine;
using Prime31;

public class AchievementUnlocker : MonoBehaviour {

    public static AchievementUnlocker myScript;

    private void Awake()
    {
        // Static handle that AdsManager.CheckAch calls through; the last instance to wake replaces
        // it.
        myScript = this;
    }
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CheckAch_Unlock()
    {
        // Indices up to 49 are read, so the stored string needs at least 50 characters, as the one
        // written by AdsManager.UnlockAll_Upgrades has.
        char[] TotalData = PlayerPrefs.GetString(MyGamePrefs.UnlockedGuns).ToCharArray();

        // Position 1 is the second character, e.g. "0100000000..." unlocks ACH_1 and nothing else.
        if (TotalData[1] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_1,true);
        }
        if (TotalData[4] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_2,true);
        }
        if (TotalData[6] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_3,true);
        }
        if (TotalData[9] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_4,true);
        }
        if (TotalData[14] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_5,true);
        }
        if (TotalData[18] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_6,true);
        }
        if (TotalData[21] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_7,true);
        }
        if (TotalData[24] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_8,true);
        }
        if (TotalData[29] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_9,true);
        }
        if (TotalData[49] == '1')
        {
            PlayGameServices.unlockAchievement(GSConfig.ACH_10,true);
        }
    }
}
