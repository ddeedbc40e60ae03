/*
 * Spawns the players when the level starts: always one from playerPrefab with isArtificial false,
 * and outside tutorial and time trial a second, artificial one whose arrival is announced at once
 * through onOtherPlayerConnected. NetworkManager.Restart raises that same event. Start then marks
 * the game as playing.
 */
using UnityEngine;

public class TestInitilizer : MonoBehaviour
{
    public delegate void OnOtherPlayerConnected();
    public static event OnOtherPlayerConnected onOtherPlayerConnected;

    public GameObject playerPrefab;

    void Start()
    {
        CreatePlayer(false);

        // Outside the tutorial and time trial the opponent is the computer, which is here at once.
        if (!Global.IS_TUTORIAL && !Global.IS_TIME_TRIAL)
        {
            CreatePlayer(true);
            OtherPlayerConnected();
        }

        Global.IS_GAME_PLAYING = true;
    }

    void CreatePlayer(bool isArtificial)
    {
        GameObject player = Instantiate(playerPrefab);
        player.GetComponent<BasketballPlayer>().isArtificial = isArtificial;
        player.SetActive(true);
    }

    public static void OtherPlayerConnected()
    {
        if (onOtherPlayerConnected != null)
            onOtherPlayerConnected();
    }
}
