/*
 * Plays matches on the test host and checks shooting, the computer opponent's timing and aim,
 * time-trial and tutorial spots, launch angle and speed, remote-opponent RPCs, the restart
 * handshake and leaving the room. Time is advanced with Host.Run, and each phase is checked
 * between two run lengths that bracket when it must happen. The static helpers compare a thrown
 * ball's horizontal velocity with the direction to Global.TARGET and work back its launch angle
 * from that velocity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Dropping the height lets directions be compared as seen from above.
    /// </summary>
    private static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, 0f, v.z);
    }

    /// <summary>Whether a thrown ball flies straight at the hoop, seen from above.</summary>
    private static bool IsStraight(Transform ball)
    {
        Vector3 toHoop = Flat(Global.TARGET.position - ball.position).normalized;
        Vector3 velocity = Flat(ball.GetComponent<Rigidbody>().velocity).normalized;
        // Both vectors have unit length, so a difference under 0.001 means the directions agree
        // within about 0.06 degrees.
        return (toHoop - velocity).magnitude < 1e-3f;
    }

    /// <summary>The launch angle GetVelocity settled on, worked back from the ball's velocity.</summary>
    private static float LaunchAngle(Transform ball)
    {
        Vector3 toHoop = Global.TARGET.position - ball.position;
        Vector3 velocity = ball.GetComponent<Rigidbody>().velocity;
        // The velocity's slope times the horizontal distance gives the height the ball would gain
        // on a straight line. From that, the hoop's height above the ball plus 0.3 is taken off,
        // and the rest is divided by the full distance. Example: a horizontal distance of 10,
        // toHoop.y of 0.7 and a slope of 1.3 give (13 - 1) / 10.02, which is about 1.198, so
        // roughly 50.1 degrees.
        float tan = (velocity.y / Flat(velocity).magnitude * Flat(toHoop).magnitude - (toHoop.y + 0.3f)) / toHoop.magnitude;
        return (float)(Math.Atan(tan) * 180 / Math.PI);
    }

    private static Transform[] ThrownBalls(bool isMyPlayerBall)
    {
        // Only balls in flight are counted. With isMyPlayerBall false, the balls of the other side
        // (here the computer) are selected.
        return UnityEngine.Object.FindObjectsOfType<BallScript>().Where(b => b.isMyPlayerBall == isMyPlayerBall && IsThrown(b.transform)).Select(b => b.transform).ToArray();
    }

    [Fact]
    public void MatchStartsWithBothPlayersHoldingBalls()
    {
        StartGame();
        Host.Run(0.1f);
        BasketballPlayer me = Player(false), computer = Player(true);
        // Each player starts on one of its own spot arrays: the local player on positions, the
        // computer on positionsNetwork.
        Assert.Contains(me.transform.position, Private<Vector3[]>(me, "positions"));
        Assert.Contains(computer.transform.position, Private<Vector3[]>(computer, "positionsNetwork"));
        foreach (BasketballPlayer player in new[] { me, computer })
        {
            // Each player faces the hoop horizontally and holds a pooled, spawned ball at its
            // initialBallTransform.
            Assert.True((player.transform.forward - Flat(Global.TARGET.position - player.transform.position).normalized).magnitude < 1e-3f);
            Assert.True(PoolManager.Pools["Ball"].IsSpawned(Ball(player)));
            Assert.Equal(player.initialBallTransform.position, Ball(player).position);
        }
        // Child 1 of each ball holds the renderer whose texture shows which side the ball belongs
        // to.
        Assert.Same(Global.MY_BALL_TEXTURE, Ball(me).GetChild(1).GetComponent<Renderer>().material.mainTexture);
        Assert.Same(Global.OTHER_BALL_TEXTURE, Ball(computer).GetChild(1).GetComponent<Renderer>().material.mainTexture);
        // The camera starts 7 units straight above the local player.
        Assert.Equal(me.transform.position + new Vector3(0f, 7f, 0f), MyCamera.instance.transform.position);
        Assert.False(Host.Find("NetworkViews").activeSelf);
    }

    [Fact]
    public void UpwardSwipeShootsAndANewBallFollows()
    {
        StartGame();
        Host.Run(0.1f);
        BasketballPlayer me = Player(false);
        Transform ball = Ball(me);
        Vector3 spot = me.transform.position;
        float cameraDistance = (MyCamera.instance.transform.position - Global.TARGET.position).magnitude;

        // A downward swipe, from y 500 to 100, is ignored and no shot is counted.
        Host.Swipe(240f, 500f, 240f, 100f);
        Assert.Equal(0, Global.TOTAL_SHOTS);

        Shoot(1f);
        Assert.Equal(1, Global.TOTAL_SHOTS);
        // Skip(1) drops whatever animation was played before the aim and shot.
        Assert.Equal(new[] { "TakeAim", "Shoot" }, me.GetComponent<Animation>().played.Skip(1));
        // A second swipe while the first shot is under way is not counted.
        Shoot(1f);
        Assert.Equal(1, Global.TOTAL_SHOTS);
        // The ball is released between 0.1 and 0.3 seconds after the swipe. It starts 0.25 units
        // ahead of the spot and 6 units up, flies straight at the hoop, and the camera has moved
        // closer to the target.
        Host.Run(0.1f);
        Assert.False(IsThrown(ball));
        Host.Run(0.2f);
        Assert.True(IsThrown(ball));
        Assert.Equal(spot + me.transform.forward * 0.25f + new Vector3(0f, 6f, 0f), ball.position);
        Assert.True(IsStraight(ball));
        Assert.True((MyCamera.instance.transform.position - Global.TARGET.position).magnitude < cameraDistance);

        // Two seconds later a new ball is in hand, the player is back on one of its positions and
        // swiping is allowed again.
        Host.Run(2f);
        Assert.NotSame(ball, Ball(me));
        Assert.Contains(me.transform.position, Private<Vector3[]>(me, "positions"));
        Assert.True(Global.CAN_SWIPE);
    }

    [Fact]
    public void ComputerShootsEveryFewSecondsWhilePlaying()
    {
        StartGame();
        // The computer's first shot comes between 7.9 and 9.5 seconds, and its second within the
        // next 4 seconds. After IS_GAME_PLAYING is set to false, ten more seconds add no ball in
        // flight.
        Host.Run(7.9f);
        Assert.Empty(ThrownBalls(false));
        Host.Run(1.6f);
        Assert.Single(ThrownBalls(false));
        Host.Run(4f);
        Assert.Equal(2, ThrownBalls(false).Length);

        Global.IS_GAME_PLAYING = false;
        Host.Run(10f);
        Assert.Equal(2, ThrownBalls(false).Length);
    }

    [Fact]
    public void ComputerSwaysOnlyWhenNotBehind()
    {
        StartGame();
        // A fixed seed for Unity's random generator makes the computer's choices repeat on every
        // run.
        UnityEngine.Random.InitState(7);
        // The local side is ahead 1 to 0, so the computer is behind, and each of its more than 15
        // shots in 80 seconds flies straight.
        Global.BASKET_POINTS = 1;
        Host.Run(80f);
        Transform[] behind = ThrownBalls(false);
        Assert.True(behind.Length > 15);
        Assert.All(behind, ball => Assert.True(IsStraight(ball)));

        // At 0 points the computer is no longer behind, and at least one of its new shots (earlier
        // balls are excluded) sways off the straight line.
        Global.BASKET_POINTS = 0;
        Host.Run(80f);
        Assert.Contains(ThrownBalls(false).Except(behind), ball => !IsStraight(ball));
    }

    [Fact]
    public void TimeTrialKeepsEachSpotForThreeShots()
    {
        StartGame(timeTrial: true);
        Host.Run(0.1f);
        BasketballPlayer me = Assert.Single(UnityEngine.Object.FindObjectsOfType<BasketballPlayer>());
        List<Vector3> spots = new List<Vector3> { me.transform.position };
        // For each of six shots, the same ball must still be held after 1.2 seconds and be
        // replaced within 0.15 more seconds; the spot is then recorded.
        for (int shot = 0; shot < 6; shot++)
        {
            Transform ball = Ball(me);
            Shoot(1f);
            Host.Run(1.2f);
            Assert.Same(ball, Ball(me));
            Host.Run(0.15f);
            Assert.NotSame(ball, Ball(me));
            spots.Add(me.transform.position);
        }
        // Each spot is compared with the one before it: two shots keep the spot, the third moves
        // it, and the pattern repeats.
        Assert.Equal(new[] { true, true, false, true, true, false }, spots.Skip(1).Select((spot, i) => spot == spots[i]));
    }

    [Fact]
    public void TutorialShootsStraightThenMovesToTheSecondSpot()
    {
        StartGame(tutorial: true);
        Host.Run(0.1f);
        BasketballPlayer me = GameManager._instance.bbPlayer;
        Assert.Equal(new Vector3(0f, 0f, 20f), me.transform.position);
        Transform ball = Ball(me);
        // TutorialShoot throws without a swipe, straight at the hoop. After the new ball arrives,
        // the player is still at the first spot (0, 0, 20).
        me.TutorialShoot();
        Host.Run(0.4f);
        Assert.True(IsStraight(ball));
        Host.Run(1.7f);
        Assert.Equal(new Vector3(0f, 0f, 20f), me.transform.position);
        Assert.NotSame(ball, Ball(me));

        // Marking spot 1 as scored makes the next swiped shot move the player to (11, 0, 13),
        // between 2.1 and 2.6 seconds after the swipe.
        Global.IS_POS1_SUCCESS = true;
        Global.CHECK_TUT_SCORE = true;
        Shoot(1f);
        Assert.True(Global.IS_SWIPED);
        Host.Run(2.1f);
        Assert.Equal(new Vector3(0f, 0f, 20f), me.transform.position);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(11f, 0f, 13f), me.transform.position);
    }

    [Fact]
    public void LaunchAngleStaysWithinBoundsAndPowerErrorsScaleSpeed()
    {
        StartGame(tutorial: true);
        Host.Run(0.1f);
        BasketballPlayer me = GameManager._instance.bbPlayer;
        Dictionary<float, Transform> shots = new Dictionary<float, Transform>();
        // Each ball is stored before its shot, and 2.1 seconds lets the next ball arrive. Powers
        // 1, 0.97 and 1.3 must give 50, 48.5 and 45 degrees. Powers 1.1 and 0.9 must differ in
        // speed by the factor 1.04 / 0.975, about 1.067.
        foreach (float power in new[] { 1f, 0.97f, 1.3f, 1.1f, 0.9f })
        {
            shots[power] = Ball(me);
            Shoot(power);
            Host.Run(2.1f);
        }
        Assert.Equal(50f, LaunchAngle(shots[1f]), 2);
        Assert.Equal(48.5f, LaunchAngle(shots[0.97f]), 2);
        Assert.Equal(45f, LaunchAngle(shots[1.3f]), 2);
        float speedRatio = shots[1.1f].GetComponent<Rigidbody>().velocity.magnitude / shots[0.9f].GetComponent<Rigidbody>().velocity.magnitude;
        Assert.Equal(1.04f / 0.975f, speedRatio, 3);
    }

    [Fact]
    public void RemoteCopyBringsTheOpponentsLooksAndName()
    {
        StartGame();
        Host.Run(0.1f);
        // No opponent ball texture exists until a remote copy appears. Creating Rival sets both
        // opponent textures, puts the player texture on child 1 and fills the opponent name label.
        Assert.Null(Global.OTHER_BALL_TEXTURE);
        GameObject rival = SceneBuilder.Remote("Rival");
        Assert.Equal("ball_blue", Global.OTHER_BALL_TEXTURE.name);
        Assert.Equal("player_green", Global.OTHER_PLAYER_TEXTURE.name);
        Assert.Same(Global.OTHER_PLAYER_TEXTURE, rival.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture);
        Assert.Equal("Rival", GameManager._instance.networkPlayerName.text);
    }

    [Fact]
    public void PowerUpIsPickedEveryTenSecondsWhilePlaying()
    {
        StartGame();
        // The first power-up is picked between 9.9 and 10.1 seconds and is one of
        // POWERUPS_NETWORK. A remote PowerUpGenerator RPC then replaces it with the name it sends.
        Host.Run(9.9f);
        Assert.Null(Global.ACTIVE_POWERUP);
        Host.Run(0.2f);
        Assert.Contains(Global.ACTIVE_POWERUP, Global.POWERUPS_NETWORK);

        SceneBuilder.Remote("Rival").GetComponent<PhotonView>().RPC("PowerUpGenerator", PhotonTargets.AllBuffered, "netBurning");
        Assert.Equal("netBurning", Global.ACTIVE_POWERUP);

        // With the game stopped, ten more seconds pick no power-up.
        Global.ACTIVE_POWERUP = null;
        Global.IS_GAME_PLAYING = false;
        Host.Run(10f);
        Assert.Null(Global.ACTIVE_POWERUP);
    }

    [Fact]
    public void ScoreReportReachesOnlyTheOtherSide()
    {
        StartGame();
        Host.Run(0.1f);
        GameObject rival = SceneBuilder.Remote("Rival");
        Global.BASKET_POINTS = 3;
        // Reporting the local score leaves the local copy of the other side's score at 0; only the
        // rival's ReportScoreOther changes it.
        Player(false).ReportScore();
        Assert.Equal(0, Global.OTHER_BASKET_POINTS);
        rival.GetComponent<PhotonView>().RPC("ReportScoreOther", PhotonTargets.AllBuffered, 5);
        Assert.Equal(5, Global.OTHER_BASKET_POINTS);
    }

    [Fact]
    public void RestartIsRequestedAcceptedRejectedOrCancelled()
    {
        StartGame();
        Host.Run(0.1f);
        GameObject network = Host.Find("NetworkManager");
        NetworkManager manager = network.GetComponent<NetworkManager>();
        BasketballPlayer me = Player(false);
        Shoot(1f);
        Host.Run(0.4f);
        Global.BASKET_POINTS = 4;
        Global.OTHER_BASKET_POINTS = 2;
        // With no remote player, a restart applies at once: both scores go to 0, no waiting dialog
        // is shown, and the thrown ball is back in hand at its initial place.
        network.SendMessage("OnRestartClick");
        Assert.Equal(0, Global.BASKET_POINTS + Global.OTHER_BASKET_POINTS);
        Assert.False(manager.waitingDialog.activeSelf);
        Assert.False(IsThrown(Ball(me)));
        Assert.Equal(me.initialBallTransform.position, Ball(me).position);

        PhotonView rival = SceneBuilder.Remote("Rival").GetComponent<PhotonView>();
        Global.BASKET_POINTS = 4;
        // With a rival present, the request waits for an answer, and the score stays until
        // AcceptOtherRestartRequest arrives.
        network.SendMessage("OnRestartClick");
        Assert.True(manager.waitingDialog.activeSelf);
        Assert.Equal(4, Global.BASKET_POINTS);
        rival.RPC("AcceptOtherRestartRequest", PhotonTargets.AllBuffered);
        Assert.False(manager.waitingDialog.activeSelf);
        Assert.Equal(0, Global.BASKET_POINTS);

        // An incoming request opens the request dialog and a cancel closes it. Accepting a new
        // request locally closes the dialog and resets the score.
        rival.RPC("SendOtherRestartRequest", PhotonTargets.AllBuffered);
        Assert.True(manager.requestDialog.activeSelf);
        rival.RPC("CancelOtherRestartRequest", PhotonTargets.AllBuffered);
        Assert.False(manager.requestDialog.activeSelf);
        rival.RPC("SendOtherRestartRequest", PhotonTargets.AllBuffered);
        Global.BASKET_POINTS = 4;
        network.SendMessage("OnAcceptClick");
        Assert.False(manager.requestDialog.activeSelf);
        Assert.Equal(0, Global.BASKET_POINTS);

        network.SendMessage("OnRestartClick");
        // A rejection of our request closes the waiting dialog and shows the error panel.
        rival.RPC("RejectOtherRestartRequest", PhotonTargets.AllBuffered);
        Assert.False(manager.waitingDialog.activeSelf);
        Assert.True(GameManager._instance.errorPanel.activeSelf);

        // Rejecting the rival's request leaves the room between 0.9 and 1.1 seconds later.
        network.SendMessage("OnRejectClick");
        Host.Run(0.9f);
        Assert.DoesNotContain("[Photon] left the room", log);
        Host.Run(0.2f);
        Assert.Contains("[Photon] left the room", log);
    }

    [Fact]
    public void LeavingTheRoomClearsBallsAndPlayers()
    {
        StartGame();
        Host.Run(0.1f);
        GameObject rival = SceneBuilder.Remote("Rival");
        // Leaving removes every ball and both local players, so only the remote Rival is left, and
        // the camera moves to (0, 7, 22).
        Host.Find("NetworkManager").SendMessage("OnLeaveClick");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BallScript>());
        Assert.Equal(new[] { rival }, UnityEngine.Object.FindObjectsOfType<BasketballPlayer>().Select(p => p.gameObject));
        Assert.Equal(new Vector3(0f, 7f, 22f), MyCamera.instance.transform.position);
        Assert.Contains("[Photon] left the room", log);
    }

    [Fact]
    public void LockPositionAppliesToOpponentsOnly()
    {
        StartGame();
        Host.Run(0.1f);
        // A LockPosition RPC through the local player's view leaves LOCK_POSITION at zero, while
        // one from the computer or from the rival sets it.
        Player(false).photonView.RPC("LockPosition", PhotonTargets.AllBuffered, new Vector3(1f, 2f, 3f));
        Assert.Equal(new Vector3(), Global.LOCK_POSITION);
        Player(true).photonView.RPC("LockPosition", PhotonTargets.AllBuffered, new Vector3(4f, 5f, 6f));
        Assert.Equal(new Vector3(4f, 5f, 6f), Global.LOCK_POSITION);
        SceneBuilder.Remote("Rival").GetComponent<PhotonView>().RPC("LockPosition", PhotonTargets.AllBuffered, new Vector3(7f, 8f, 9f));
        Assert.Equal(new Vector3(7f, 8f, 9f), Global.LOCK_POSITION);
    }
}
