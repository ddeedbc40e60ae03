using UnityEngine;

public class BallScript : MonoBehaviour
{
    public bool isMyPlayerBall;    // thrown by the local human player
    public BasketballPlayer player;
}
