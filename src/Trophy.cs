using UnityEngine;

public class Trophy : MonoBehaviour
{
    public GameObject LockedSprite;

    /// <summary>
    /// A trophy is earned when PlayerPrefs holds 1 under the trophy object's name.
    /// </summary>
    public void CheckUnlock()
    {
        if (PlayerPrefs.GetInt(gameObject.name) == 1)
            EnableTrophy();
    }

    public void EnableTrophy()
    {
        LockedSprite.SetActive(false);
    }
}
