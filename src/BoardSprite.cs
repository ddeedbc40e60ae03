/*
 * On Awake, publishes this object's UILabel component through Global.BOARD_SPRITE.
 */
using UnityEngine;

public class BoardSprite : MonoBehaviour {
    void Awake()
    {
        Global.BOARD_SPRITE = transform.GetComponent<UILabel>();
    }
}
