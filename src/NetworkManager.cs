using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager instance;

    public UILabel playerName;          // the name shown in the lobby
    public GameObject networkViews;     // waiting for an opponent
    public GameObject requestDialog;    // the opponent asks for a restart: accept or reject
    public GameObject waitingDialog;    // waiting for the opponent's answer: cancel

    public delegate void OnNetworkEvent();
    public static event OnNetworkEvent onNetworkRestartRequest;
    public static event OnNetworkEvent onNetworkRestartAccept;
    public static event OnNetworkEvent onNetworkRestartReject;
    public static event OnNetworkEvent onNetworkRestartCancel;
    public static event OnNetworkEvent onManualRoomLeave;

    void Awake()
    {
        instance = this;
    }

    void OnRestartClick()
    {
        waitingDialog.SetActive(true);
        if (onNetworkRestartRequest != null)
            onNetworkRestartRequest();

        // With no other client in the room the opponent is the computer, which accepts at once.
        if (PhotonNetwork.otherPlayers.Length == 0 && onNetworkRestartAccept != null)
            onNetworkRestartAccept();
    }

    void OnAcceptClick()
    {
        requestDialog.SetActive(false);
        if (onNetworkRestartAccept != null)
            onNetworkRestartAccept();
        Restart();
    }

    void OnRejectClick()
    {
        requestDialog.SetActive(false);
        if (onNetworkRestartReject != null)
            onNetworkRestartReject();
    }

    void OnCancelClick()
    {
        waitingDialog.SetActive(false);
        if (onNetworkRestartCancel != null)
            onNetworkRestartCancel();
    }

    void OnLeaveClick()
    {
        LeaveRoom();
    }

    public void DisableNetworkGUIViews()
    {
        networkViews.SetActive(false);
    }

    public void ShowRequestDialog()
    {
        requestDialog.SetActive(true);
    }

    public void OnRequestAccepted()
    {
        waitingDialog.SetActive(false);
        Restart();
    }

    public void OnRequestRejected()
    {
        waitingDialog.SetActive(false);
        Global.GAME_MANAGER.ShowErrorMessage("Your opponent does not want to play again", false, false);
    }

    public void OnRequestCancel()
    {
        requestDialog.SetActive(false);
    }

    public void LeaveRoom()
    {
        if (onManualRoomLeave != null)
            onManualRoomLeave();
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// Both scores back to 0, then the start of the game again, which gives each player a fresh
    /// spot and ball.
    /// </summary>
    void Restart()
    {
        Global.BASKET_POINTS = 0;
        Global.OTHER_BASKET_POINTS = 0;
        TestInitilizer.OtherPlayerConnected();
    }
}
