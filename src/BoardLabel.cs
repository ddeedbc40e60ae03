/*
 * Registers this object's UILabel as Global.BOARD_LABEL on Awake for other code.
 */
using UnityEngine;

public class BoardLabel : MonoBehaviour {


    void Awake()
    {
        Global.BOARD_LABEL = transform.GetComponent<UILabel>();
    }
}
