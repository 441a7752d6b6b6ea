/*
 * Sets up a level-selection window from the saved progress in GameConfig.unlockedLevelId. The
 * world picker (fullScenary) locks its second and third world entries by swapping in locked sprite
 * names and disabling their colliders. Each world submenu does the same to its second and third
 * level slots, and fills the best-time and jelly labels of the unlocked slots through
 * SetLevelValues. Start saves the in-memory progress to PlayerPrefs before choosing what to lock.
 */
using UnityEngine;

public class MenuWindowCntr : MonoBehaviour 
{
    /// <summary>
    /// Chosen per window in the inspector: fullScenary is the world picker, and the other three are
    /// submenus for levels 1 to 3, 4 to 6 and 7 to 9.
    /// </summary>
    public enum WindowType { fullScenary, chocolate, caramelo, algodon };
    public WindowType windType;

    /// <summary>
    /// The second and third entries of the window; the first entry is never locked here.
    /// </summary>
    public UISprite secondSpr;
    public UISprite thirdSpr;

    public string secondLockedName;
    public string thirdLockedName;

    public UILabel scoreJelly1;
    public UILabel scoreJelly2;
    public UILabel scoreJelly3;

    public UILabel time1;
    public UILabel time2;
    public UILabel time3;

    /// <summary>
    /// Reads the best results saved under best-lvl-&lt;id&gt;time, in seconds, and
    /// best-lvl-&lt;id&gt;jelly. A level with nothing saved reads 0 and shows 00:00 and 0.
    /// </summary>
    private void SetLevelValues(int levelId, UILabel lblTime, UILabel lblScoreJellys)
    {
        //time
        int timeSeconds = PlayerPrefs.GetInt("best-lvl-" + levelId + "time", 0);
        // Example: 125 stored seconds gives seconds 5 and minutes 2, shown as 02:05. Minutes have
        // no cap, so 6000 seconds shows as 100:00.
        int seconds = timeSeconds % 60;

        int minutes = (timeSeconds - seconds) / 60;

        string timSt_min = string.Empty;
        string timSt_sec = string.Empty;

        if (minutes < 10) timSt_min = "0" + minutes;
        else timSt_min = minutes.ToString();
        if (seconds < 10) timSt_sec = "0" + seconds;
        else timSt_sec = seconds.ToString();

        lblTime.text = timSt_min + ":" + timSt_sec;

        //jelly
        int scoreJellys = PlayerPrefs.GetInt("best-lvl-" + levelId + "jelly", 0);
        lblScoreJellys.text = scoreJellys.ToString();
    }
    void Start()
    {
        // Runs before the switch, so progress raised in memory by the next button is saved. The
        // fullScenary branch then reads back the value just stored.
        PlayerPrefs.SetInt("unlockedLevelId", GameConfig.unlockedLevelId);
        switch (windType)
        {
            case WindowType.fullScenary:

                GameConfig.unlockedLevelId = PlayerPrefs.GetInt("unlockedLevelId", 1);
                Debug.Log(GameConfig.unlockedLevelId); 
                // Ids 1 to 3 are the first world; reaching 4 opens the second world and 7 the
                // third. For example, unlockedLevelId 5 locks only the third world.
                if (GameConfig.unlockedLevelId >= 7)
                {
                    //all levels unlocked
                }
                else if (GameConfig.unlockedLevelId >= 4)
                {
                    thirdSpr.spriteName = thirdLockedName;
                    // Every Collider on the sprite's object is disabled, so the locked entry
                    // ignores taps.
                    foreach (Collider col in thirdSpr.gameObject.GetComponents<Collider>())
                    {
                        col.enabled = false;
                    }                    
                }
                else
                {
                    secondSpr.spriteName = secondLockedName;
                    foreach (Collider col in secondSpr.gameObject.GetComponents<Collider>())
                    {
                        col.enabled = false;
                    }

                    thirdSpr.spriteName = thirdLockedName;
                    foreach (Collider col in thirdSpr.gameObject.GetComponents<Collider>())
                    {
                        col.enabled = false;
                    }                   
                }
                break;

            case WindowType.chocolate:

                // unlockedLevelId is the highest open level id, so within levels 1 to 3 a value of
                // 2 fills slots 1 and 2 and locks slot 3, and a value of 1 locks both slot 2 and
                // slot 3.
                if (GameConfig.unlockedLevelId >= 3)
                {
                    SetLevelValues(1, time1, scoreJelly1);
                    SetLevelValues(2, time2, scoreJelly2);
                    SetLevelValues(3, time3, scoreJelly3);
                    //all levels unlocked
                }
                else if (GameConfig.unlockedLevelId >= 2)
                {
                    //second level unlocked
                    SetLevelValues(1, time1, scoreJelly1);
                    SetLevelValues(2, time2, scoreJelly2);

                    thirdSpr.spriteName = thirdLockedName;
                    thirdSpr.collider.enabled = false;
                }
                else
                {
                    //locked
                    SetLevelValues(1, time1, scoreJelly1);

                    secondSpr.spriteName = secondLockedName;
                    secondSpr.collider.enabled = false;

                    thirdSpr.spriteName = thirdLockedName;
                    thirdSpr.collider.enabled = false;
                }
                break;

            case WindowType.caramelo:

                // The same scheme shifted by 3 for levels 4 to 6: a value below 6 locks slot 3,
                // and a value below 5 also locks slot 2.
                if (GameConfig.unlockedLevelId >= 6)
                {
                    //all levels unlocked
                    SetLevelValues(4, time1, scoreJelly1);
                    SetLevelValues(5, time2, scoreJelly2);
                    SetLevelValues(6, time3, scoreJelly3);
                }
                else if (GameConfig.unlockedLevelId >= 5)
                {
                    //second level unlocked
                    SetLevelValues(4, time1, scoreJelly1);
                    SetLevelValues(5, time2, scoreJelly2);

                    thirdSpr.spriteName = thirdLockedName;
                    thirdSpr.collider.enabled = false;
                }
                else
                {
                    //locked
                    SetLevelValues(4, time1, scoreJelly1);

                    secondSpr.spriteName = secondLockedName;
                    secondSpr.collider.enabled = false;

                    thirdSpr.spriteName = thirdLockedName;
                    thirdSpr.collider.enabled = false;
                }
                break;

            case WindowType.algodon:

                // Levels 7 to 9: a value below 9 locks slot 3, and a value below 8 also locks slot
                // 2.
                if (GameConfig.unlockedLevelId >= 9)
                {
                    //all levels unlocked
                    SetLevelValues(7, time1, scoreJelly1);
                    SetLevelValues(8, time2, scoreJelly2);
                    SetLevelValues(9, time3, scoreJelly3);
                }
                else if (GameConfig.unlockedLevelId >= 8)
                {
                    //second level unlocked
                    SetLevelValues(7, time1, scoreJelly1);
                    SetLevelValues(8, time2, scoreJelly2);

                    thirdSpr.spriteName = thirdLockedName;
                    thirdSpr.collider.enabled = false;
                }
                else
                {
                    //locked
                    SetLevelValues(7, time1, scoreJelly1);

                    secondSpr.spriteName = secondLockedName;
                    secondSpr.collider.enabled = false;

                    thirdSpr.spriteName = thirdLockedName;
                    thirdSpr.collider.enabled = false;
                }
                break;

        }
    }
}
