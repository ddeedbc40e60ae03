/*
 * Holds one level's scene references and publishes them through Global in Awake, so scripts that
 * read Global.TARGET or the textures need Awake to have run first. Start launches a coroutine that
 * raises onPowerUpToggle on a fixed timer while a game is playing. The other public methods are
 * entry points for other scripts and messages: they store the opponent's textures and score in
 * Global, show the error panel, and pass Facebook work to FacebookManager.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public static GameManager _instance;

    public delegate void OnPowerUpToggle();
    public static event OnPowerUpToggle onPowerUpToggle;

    public Transform hoop;
    public Texture[] ballTextures;
    public Texture[] playerTextures;
    public FacebookManager facebookManager;

    public BasketballPlayer bbPlayer;
    public UILabel networkPlayerName;
    public GameObject panelHeader, sidePanelObject, panelGameOver;
    public GameObject errorPanel;
    public UILabel errorLabel;
    public bool isRateFocused;

    void Awake()
    {
        _instance = this;
        Global.GAME_MANAGER = this;
        Global.TARGET = hoop;

        // There is no customising menu, so the first ball and player textures are this player's.
        Global.MY_BALL_TEXTURE = ballTextures[0];
        Global.MY_PLAYER_TEXTURE = playerTextures[0];
    }

    void Start()
    {
        StartCoroutine(TogglePowerUps());
    }

    IEnumerator TogglePowerUps()
    {
        while (true)
        {
            // The wait comes before the check, so the first toggle can come no sooner than ten
            // seconds after Start, and ticks while no game is playing are skipped.
            yield return new WaitForSeconds(10f);

            if (Global.IS_GAME_PLAYING && onPowerUpToggle != null)
                onPowerUpToggle();
        }
    }

    public void SetOtherBallTexture(string name)
    {
        // Array.Find gives null when no texture has that name.
        Global.OTHER_BALL_TEXTURE = System.Array.Find(ballTextures, texture => texture.name == name);
    }

    public void SetOtherPlayerTexture(string name)
    {
        Global.OTHER_PLAYER_TEXTURE = System.Array.Find(playerTextures, texture => texture.name == name);
    }

    public void SetOtherPlayerPic(string url)
    {
        facebookManager.SetNetworkProfilePicture(url);
    }

    public void ReportOtherScore(int score)
    {
        Global.OTHER_BASKET_POINTS = score;
    }

    public void ShowErrorMessage(string message, bool option1, bool option2)
    {
        errorLabel.text = message;
        errorPanel.SetActive(true);
    }

    /// <summary>
    /// Called on the first Facebook sign-in on this device.
    /// </summary>
    public void CheckFbLogin()
    {
        facebookManager.InitialPost();
    }

    public void FBPostSuccess()
    {
        ShowErrorMessage("Shared on Facebook", false, false);
    }
}
