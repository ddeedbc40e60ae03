/*
 * Compares this object's set number with the saved current set: child trophies of the current set
 * re-check unlocking, those of earlier sets are enabled, and later sets are left alone.
 */
using UnityEngine;

public class AchievementSet : MonoBehaviour 
{

    public int achievementSet;
    
    public void SetTrophies()
    {
        foreach(Transform obj in this.transform)
        {
            if(obj.GetComponent<Trophy>() != null)
            {
                if(achievementSet == PlayerPrefs.GetInt("BBCurrentAchievmentSet"))
                   obj.GetComponent<Trophy>().CheckUnlock();
               else if(achievementSet < PlayerPrefs.GetInt("BBCurrentAchievmentSet"))
                   obj.GetComponent<Trophy>().EnableTrophy();  
            }
        }

    }
}
