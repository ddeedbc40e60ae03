/*
 * Stores this GameObject in Global.BOARD_POWERUP on Awake for other code.
 */
using UnityEngine;

public class BoardPowerUp : MonoBehaviour {

    void Awake()
    {
        Global.BOARD_POWERUP = gameObject;
    }
}
