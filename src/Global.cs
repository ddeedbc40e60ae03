using UnityEngine;

/// <summary>
/// State shared by the scripts of one game: the managers, the hoop, the scoreboard, the textures in
/// use and the mode of play.
/// </summary>
public class Global
{
    public static GameManager GAME_MANAGER;
    public static Transform TARGET;     // the hoop

    public static UILabel BOARD_LABEL, BOARD_SPRITE;
    public static GameObject BOARD_POWERUP;

    public static Texture MY_BALL_TEXTURE, MY_PLAYER_TEXTURE, OTHER_BALL_TEXTURE, OTHER_PLAYER_TEXTURE;
    public static string MY_IMAGE_URL;

    public static string ACTIVE_POWERUP;
    public static string[] POWERUPS_NETWORK = { "ballFlames", "netBurning" };

    public static int BASKET_POINTS, OTHER_BASKET_POINTS, TOTAL_SHOTS;

    public static bool IS_GAME_PLAYING, IS_TUTORIAL, IS_TIME_TRIAL;
    public static bool IS_POS1_SUCCESS, IS_SWIPED, CHECK_TUT_SCORE;    // tutorial progress
    public static bool CAN_SWIPE;

    public static Vector3 LOCK_POSITION;
}
