/*
 * Drives one networked basketball shooter through a Photon view: the local human, the remote
 * peer's copy, or a computer opponent. A swipe goes from OnSwipe to a buffered ShootTheBall RPC
 * that every client runs. Each client then plays the animation, releases its own pooled ball in
 * Detach and computes the same launch velocity in GetVelocity from the shared power and sway. Only
 * the owning client waits in NewBallToPlayer, picks a new spot in SetRandomPosition and broadcasts
 * AllocateBall, which gives every client a fresh kinematic ball held at the hand until the next
 * throw. A computer player skips the RPC and fires on a timer. Textures, names, scores, power-ups
 * and restart requests are mirrored by RPC, and the receiving side acts only when the view is not
 * its own.
 */
using UnityEngine;
using System.Collections;

public class BasketballPlayer : Photon.MonoBehaviour
{
    /// <summary>
    /// Hand point where AllocateBall places the held ball, and where Update keeps it every frame.
    /// </summary>
    public Transform initialBallTransform;

    private Animation playerAnimation;
    internal bool isArtificial;  //used to check if it is computer

    /// <summary>
    /// Pooled ball currently given to this player. Each AllocateBall call replaces it, and
    /// StartGame or OnManualRoomLeave despawns it.
    /// </summary>
    private Transform currentBall;
    private bool isParented;    // used to child ball to the player
    private bool isBallThrow;   //used to detect if ball is thrown by player
    private float shootPower;    //used to store power given by myself or by opponent
    private float rightAngle;    // used as offset for left or right swipes

    private Vector3 newPos, randomPosition;  //used for position calculations
    private int positionCounter = 0; // used for position logic in case of time-trial

    private BallScript ballscript;

    /// <summary>
    /// All eight points lie on the ground and differ from each other, so the redraw loop in
    /// SetRandomPosition can always find a different one.
    /// </summary>
    private Vector3[] positions = new Vector3[]   //positions for time trial
        {
            new Vector3(4f,0,12f),
            new Vector3(-6f,0,20f),
            new Vector3(20f,0,30f),
            new Vector3(-20f,0,34f),
            new Vector3(11f,0,13f),
            new Vector3(-15f,0,17f),
            new Vector3(8f,0,25f),
            new Vector3(-11f,0,28f)
        };

    /// <summary>
    /// Drawn from instead of positions by a non-master client or by a computer player.
    /// </summary>
    private Vector3[] positionsNetwork = new Vector3[]   // network positions
        {
            new Vector3(-4f,0,12f),
            new Vector3(6f,0,20f),
            new Vector3(20f,0,34f),
            new Vector3(-20f,0,30f),
            new Vector3(15f,0,17f),
            new Vector3(-11f,0,13f),
            new Vector3(11f,0,28f),
            new Vector3(-8f,0,25f)
        };

    /// <summary>
    /// The owner sends its look and name with buffered RPCs, so a client that joins the room later
    /// still receives them.
    /// </summary>
    private void Awake()
    {
        playerAnimation = GetComponent<Animation>();
        playerAnimation["TakeAim"].speed = 2f;

        if (photonView.isMine)
        {
            photonView.RPC("SetOtherBallTexture", PhotonTargets.AllBuffered, Global.MY_BALL_TEXTURE.name);
            photonView.RPC("SetOtherPlayerTexture", PhotonTargets.AllBuffered, Global.MY_PLAYER_TEXTURE.name);
            photonView.RPC("SetOtherPlayerName", PhotonTargets.AllBuffered, NetworkManager.instance.playerName.text);

            if (Facebook.Unity.FB.IsLoggedIn)
                photonView.RPC("SetOtherPlayerPicture", PhotonTargets.AllBuffered, Global.MY_IMAGE_URL);
        }
    }

    /// <summary>
    /// Only the owner positions itself. In the tutorial it registers as
    /// Global.GAME_MANAGER.bbPlayer and takes tutorial spot 1 instead of a random spot.
    /// </summary>
    private void Start()
    {
        if (photonView.isMine)
        {
            if (Global.IS_TUTORIAL)
            {
                Global.GAME_MANAGER.bbPlayer = this;
                SetTutorialPosition(1);
            }
            else
            {
                SetRandomPosition();
            }
        }

        // Computer players start firing on their own timer, whether or not this client owns the
        // view.
        if (isArtificial)
            StartCoroutine("InitShootContinuous");
    }

    /// <summary>
    /// The first computer shot comes after this 5 s wait plus the 3 or 4 s wait in ShootContinuous.
    /// </summary>
    IEnumerator InitShootContinuous()
    {
        yield return new WaitForSeconds(5f);
        StartCoroutine("ShootContinuous");
    }

    IEnumerator ShootContinuous()
    {
        // The int overload of Random.Range excludes its maximum, so the wait is 3 or 4 seconds.
        yield return new WaitForSeconds(Random.Range(3, 5));

        // The waits keep running while no game is playing; only the shot is skipped.
        if (Global.IS_GAME_PLAYING)
            ArtificialShootBall();

        // Restarts itself by name, so the loop goes on until the coroutine is stopped or the
        // object is disabled.
        StartCoroutine("ShootContinuous");
    }

    /// <summary>
    /// Fires a computer shot locally instead of through the ShootTheBall RPC, and does not add to
    /// Global.TOTAL_SHOTS.
    /// </summary>
    private void ArtificialShootBall()
    {
        // Lets NewBallToPlayer move and rearm this player after the shot, if this client owns the
        // view.
        isBallThrow = true;

        // A power near 1 and a small sway give a straighter shot, so a computer player that is not
        // behind shoots wider.
        if (Global.OTHER_BASKET_POINTS >= Global.BASKET_POINTS)
        {
            shootPower = Random.Range(0.9f, 1.1f);  // if artificial computer player is winning or level
            rightAngle = Random.Range(-0.15f, 0.15f);
        }
        else
        {
            shootPower = Random.Range(0.95f, 1.05f);   // if it is losing
            rightAngle = Random.Range(-0.05f, 0.05f);
        }

        // With no target set, the power and sway are stored but no shot is made.
        if (Global.TARGET)
        {
            playerAnimation.Play("TakeAim");

            // Detach releases the ball 0.3 s into the aim clip, and the shoot clip is queued to
            // follow TakeAim.
            StartCoroutine(Detach());

            playerAnimation.CrossFadeQueued("Shoot");

            //logic of new ball to player
            StartCoroutine(NewBallToPlayer());
        }
    }

    /// <summary>
    /// Input, game-start and restart events are wired only on the owned view, so remote copies do
    /// not react to this client's swipes or dialogs. Every copy listens for a manual room leave so
    /// its ball gets despawned.
    /// </summary>
    private void OnEnable()
    {
        if (photonView.isMine)
        {
            TouchInput.onSwipe += OnSwipe;

            TestInitilizer.onOtherPlayerConnected += BeginGame;

            NetworkManager.onNetworkRestartRequest += SendRestartRequest;
            NetworkManager.onNetworkRestartAccept += AcceptRestartRequest;
            NetworkManager.onNetworkRestartReject += RejectRestartRequest;
            NetworkManager.onNetworkRestartCancel += CancelRestartRequest;

            if (PhotonNetwork.isMasterClient)
                GameManager.onPowerUpToggle += PowerUpToggle;
        }

        NetworkManager.onManualRoomLeave += OnManualRoomLeave;
    }

    /// <summary>
    /// Mirrors OnEnable so no static event keeps pointing at a disabled or destroyed player.
    /// </summary>
    private void OnDisable()
    {
        if (photonView.isMine)
        {
            TouchInput.onSwipe -= OnSwipe;

            TestInitilizer.onOtherPlayerConnected -= BeginGame;

            NetworkManager.onNetworkRestartRequest -= SendRestartRequest;
            NetworkManager.onNetworkRestartAccept -= AcceptRestartRequest;
            NetworkManager.onNetworkRestartReject -= RejectRestartRequest;
            NetworkManager.onNetworkRestartCancel -= CancelRestartRequest;

            GameManager.onPowerUpToggle -= PowerUpToggle;
        }

        NetworkManager.onManualRoomLeave -= OnManualRoomLeave;
    }

    private void Update()
    {
        // The held ball is kinematic, so it is moved here each frame to stay at the hand.
        if (!isParented)
            return;

        currentBall.position = initialBallTransform.position;
    }

    /// <summary>
    /// Moves the player to a shooting spot, turns it toward the basket and gives it a new ball
    /// through AllocateBall.
    /// </summary>
    private void SetRandomPosition()
    {
        if (Global.IS_TIME_TRIAL) // in case of time trial
        {
            // Time trial keeps one spot for three shots. Calls 1 to 3 use the spot drawn on call
            // 1; call 4 resets the counter to 1 and draws a different spot, and so on.
            positionCounter++;

            if (positionCounter == 1)
                randomPosition = positions[Random.Range(0, positions.Length)];

            if (positionCounter > 3)
            {
                positionCounter = 1;

                newPos = positions[Random.Range(0, positions.Length)];

                // Redraws until the spot differs from the previous one, so a new round never
                // repeats it.
                while (newPos == randomPosition)
                {
                    newPos = positions[Random.Range(0, positions.Length)];
                }

                randomPosition = newPos;
            }
        }
        else
        {
            // The master client's human player draws from positions. A non-master player or a
            // computer player draws from positionsNetwork.
            if (PhotonNetwork.isMasterClient && !isArtificial)
                randomPosition = positions[Random.Range(0, positions.Length)];
            else
                randomPosition = positionsNetwork[Random.Range(0, positionsNetwork.Length)];
        }

        transform.position = randomPosition;
		// Only the yaw of the look direction is kept, so the player turns toward the basket
		// without tilting.
		transform.rotation = Quaternion.Euler(new Vector3(0, Quaternion.LookRotation(Global.TARGET.position - transform.position).eulerAngles.y, 0));

        if (photonView.isMine && !isArtificial)
        {
            MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7f, transform.position.z));

            // The broadcast makes every client spawn its own copy of the new ball.
            photonView.RPC("AllocateBall", PhotonTargets.AllBuffered);   //when new ball to player
        }

        // A computer player broadcasts its new ball whether or not this client owns the view.
        if (isArtificial)
            photonView.RPC("AllocateBall", PhotonTargets.AllBuffered);
    }

    /// <summary>
    /// Works out a launch velocity that follows a projectile arc toward target, bent by shootPower
    /// and rightAngle. Trace with shootPower 1, rightAngle 0 and angle 50: there is no correction
    /// or sway, so the angle stays 50. Speed is the range speed sqrt(abs(d times g) / sin 100°)
    /// plus 50/45 − 0.75 ≈ 0.36, and the power terms add nothing.
    /// </summary>
    private Vector3 GetVelocity(Transform currentTransform, Transform target, float angle)
    {
        // The correction grows with the power error. For example, shootPower 1.1 with angle 50
        // gives 5.
        float angleCorrection = angle * Mathf.Abs(shootPower - 1);
        Vector3 dirVector = target.position - currentTransform.position;
        float dirMagnitude = dirVector.magnitude;
        
		// subtracing the error of power away, as the error increases the angle will be reduced
		angle -= angleCorrection;
		// swaying left or right will change the angle
		angle -= angle * Mathf.Abs(rightAngle);

        // limiting the angle in case of extream powers. It will help to get absoulte maximum speed
        if (shootPower > 1.03f || shootPower < 0.95f)
        {
            // Extreme powers push the angle low enough that the clamp pins it to 45. Example:
            // shootPower 1.1 with rightAngle 0.1 gives 50 − 5 = 45, then 45 − 4.5 = 40.5, then
            // 20.5, and the clamp raises it to 45.
            angle -= 20f;
        }
        angle = Mathf.Clamp(angle, 45f, 50f);

        // Aims 0.3 above the target's height. The distance grows by height / tan(angle) so the arc
        // passes that point, and the new y gives the direction its elevation.
        float yOffset = dirVector.y + 0.3f;
        float angleInRadians = angle * Mathf.Deg2Rad;
        dirMagnitude += yOffset / Mathf.Tan(angleInRadians);
        dirVector.y = dirMagnitude * Mathf.Tan(angleInRadians);

        //calculations for left and right sweeps
        if (rightAngle > 0.1 || rightAngle < -0.1)
        {
            // Sway applies only when abs(rightAngle) exceeds 0.1. A wide x offset is scaled by
            // half the sway, with the sign flipped for players on the positive-x side. A
            // near-straight shot gets a fixed push of 6 × rightAngle, for example 1.5 for the
            // tutorial's 0.25.
            if (dirVector.x > 1 || dirVector.x < -1)
                dirVector.x += (currentTransform.position.x > 0) ? dirVector.x * (-rightAngle) * 0.5f : dirVector.x * rightAngle * 0.5f;
            else
                dirVector.x += 6f * rightAngle;
        }

        // actual physiscs of shooting
        float v = Mathf.Sqrt(Mathf.Abs(dirMagnitude * Physics.gravity.y) / Mathf.Sin(2 * angleInRadians));

        // different parameters added for easy scoring
        if (angle > 45)
            v += (angle / 45) - 0.75f;

        // Large power errors change speed by 40% of the error, smaller ones by 25%. For example,
        // 1.1 adds 4%, 1.05 adds 1.25%, and 0.9 removes 2.5%.
        if (shootPower > 1.08f || shootPower < 0.9f)
            v += (v * 0.4f) * (shootPower - 1);
        else
            v += (v * 0.25f) * (shootPower - 1);

        // Speed is applied along the adjusted direction, whose elevation comes from the angle set
        // above.
        return v * dirVector.normalized;
    }

    /// <summary>
    /// Any value other than 1 picks the second spot. Both spots face the basket, reset the camera
    /// and broadcast a new ball, like SetRandomPosition.
    /// </summary>
    public void SetTutorialPosition(int pos)
    {
        if(pos == 1)
        {
            transform.position = new Vector3(0, 0, 20);
            transform.rotation = Quaternion.Euler(new Vector3(0, Quaternion.LookRotation(Global.TARGET.position - transform.position).eulerAngles.y, 0));

            MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7f, transform.position.z));

            photonView.RPC("AllocateBall", PhotonTargets.AllBuffered);   //when new ball to player
        }
        else
        {
            transform.position = new Vector3(11, 0, 13);
            transform.rotation = Quaternion.Euler(new Vector3(0, Quaternion.LookRotation(Global.TARGET.position - transform.position).eulerAngles.y, 0));

            MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7f, transform.position.z));

            photonView.RPC("AllocateBall", PhotonTargets.AllBuffered);   //when new ball to player
        }
    }

    /// <summary>
    /// Until the first tutorial spot succeeds, the shot is straight at normal power. After that it
    /// uses power 1.15 and sway 0.25, which enter the large-power and sideways branches of
    /// GetVelocity.
    /// </summary>
    public void TutorialShoot()
    {
        if (!Global.IS_POS1_SUCCESS)
            OnSwipe(1, 0);
        else
            OnSwipe(1.15f, 0.25f);
    }  

    /// <summary>
    /// Each buffered handler below runs on every client but acts only on the copy that is not its
    /// own, so the owner's own values are not overwritten.
    /// </summary>
    [PunRPC]
    public void SetOtherBallTexture(string myBall)
    {
        if (!photonView.isMine)
        {
            Global.GAME_MANAGER.SetOtherBallTexture(myBall);
        }
    }

    [PunRPC]
    public void SetOtherPlayerTexture(string myPlayer)
    {
        if (!photonView.isMine)
        {
            Global.GAME_MANAGER.SetOtherPlayerTexture(myPlayer);
            transform.GetChild(1).GetComponent<Renderer>().material.mainTexture = Global.OTHER_PLAYER_TEXTURE;
        }
    }

    [PunRPC]
    public void SetOtherPlayerName(string name)
    {
        if (!photonView.isMine)
        {
            Global.GAME_MANAGER.networkPlayerName.text = name;
        }
    }

    [PunRPC]
    public void SetOtherPlayerPicture(string url)
    {
        if (!photonView.isMine)
            Global.GAME_MANAGER.SetOtherPlayerPic(url);
    }

    /// <summary>
    /// Runs on every client: each spawns its own pooled ball at the hand, kinematic and held until
    /// Detach.
    /// </summary>
    [PunRPC]
    public void  AllocateBall()
    {
        if(PoolManager.Pools["Ball"] != null)
        {
			currentBall = PoolManager.Pools["Ball"].Spawn(PoolManager.Pools["Ball"].prefabs["Ball"]);
			currentBall.position = initialBallTransform.position;
			currentBall.rotation = Quaternion.identity;

			currentBall.GetComponent<Rigidbody>().isKinematic = true;
			isParented = true;

            playerAnimation.Play("Idle");

			// Only the owner's human player gets its own ball texture, marks the ball as its own
			// and re-enables swiping. Remote and computer balls get the other texture.
			if (photonView.isMine && !isArtificial)
			{
				currentBall.GetChild(1).GetComponent<Renderer>().material.mainTexture = Global.MY_BALL_TEXTURE;
                ballscript = currentBall.GetComponent<BallScript>();
                ballscript.isMyPlayerBall = true;
                ballscript.player = this;

                // Reopens the input that OnSwipe closed when the last shot was taken.
                Global.CAN_SWIPE = true;
			}
			else
			{
				currentBall.GetChild(1).GetComponent<Renderer>().material.mainTexture = Global.OTHER_BALL_TEXTURE;
                ballscript = currentBall.GetComponent<BallScript>();
                ballscript.isMyPlayerBall = false;
                ballscript.player = this;
			}
        }
    }

    /// <summary>
    /// Stores the swipe values on every client, so each runs GetVelocity with the same inputs and
    /// simulates the throw itself. Computer players ignore it.
    /// </summary>
    [PunRPC]
    private void ShootTheBall(float shootPower, float rightAngle)     // gets called at every client
    {
        if (!isArtificial)
        {
            this.shootPower = shootPower;
            this.rightAngle = rightAngle;
        
            if (Global.TARGET)
            {
                // Counted on every client that receives the RPC.
                Global.TOTAL_SHOTS += 1;
                playerAnimation.Play("TakeAim");

				StartCoroutine(Detach());

				playerAnimation.CrossFadeQueued("Shoot");

				//logic of new ball to player
				if (photonView.isMine)
				{
					// Only the owner moves its camera and schedules the next ball, so the
					// repositioning RPCs are sent once.
					MyCamera.instance.Follow();
					StartCoroutine(NewBallToPlayer());
				}
            }
        }
    }

    /// <summary>
    /// Applies a received lock position on other clients' copies of this player, and on a computer
    /// player.
    /// </summary>
    [PunRPC]
    private void LockPosition(Vector3 lockPos)
    {
        if(!photonView.isMine || isArtificial)
            Global.LOCK_POSITION = lockPos;
    }

    /// <summary>
    /// Fired when the other player connects; the owner's human player tells every client to start.
    /// </summary>
    private void BeginGame()
    {
        if (!isArtificial)
        {
            photonView.RPC("StartGame", PhotonTargets.AllBuffered);
        }            
    }

    [PunRPC]
    private void StartGame()
    {
        // A ball given before the match began goes back to the pool, and the player moves to a
        // fresh spot with a new ball.
        if(currentBall != null)
        {
            PoolManager.Pools["Ball"].Despawn(currentBall);
            SetRandomPosition();
        }

		if (!isArtificial)
		{
			NetworkManager.instance.DisableNetworkGUIViews();
		}
    }

    /// <summary>
    /// Subscribed only on the master client. One random pick is broadcast so every client sets the
    /// same active power-up.
    /// </summary>
    private void PowerUpToggle()
    {
        if (photonView.isMine && !isArtificial)
        {
            photonView.RPC("PowerUpGenerator", PhotonTargets.AllBuffered, Global.POWERUPS_NETWORK[Random.Range(0, Global.POWERUPS_NETWORK.Length)]);
        }
    }

    [PunRPC]
    private void PowerUpGenerator(string powerUp)
    {
        if (!isArtificial)
            Global.ACTIVE_POWERUP = powerUp;
    }

    /// <summary>
    /// Sends the owner's Global.BASKET_POINTS; other clients pass it to their game manager as the
    /// opponent's score.
    /// </summary>
    public void ReportScore()
    {
        if (photonView.isMine && !isArtificial)
        {
            photonView.RPC("ReportScoreOther", PhotonTargets.AllBuffered, Global.BASKET_POINTS);
        }
    }

    [PunRPC]
    public void ReportScoreOther(int score)
    {
        if (!photonView.isMine)
        {
            Global.GAME_MANAGER.ReportOtherScore(score);
        }            
    }

    /// <summary>
    /// Waits 0.3 s so the release lines up with the aim clip, then hands the ball over to physics.
    /// </summary>
    public IEnumerator Detach()
    {
        yield return new WaitForSeconds(0.3f);

        SoundManager.instance.ballThrow.Play();
        isParented = false;
        // Turning kinematic off before setting the velocity lets the rigidbody move under gravity.
        currentBall.GetComponent<Rigidbody>().isKinematic = false;

        // The release point is 6 units above and 0.25 in front of the player, not at the hand.
        currentBall.position = transform.position + (transform.forward * 0.25f) + (transform.up * 6f);
        // GetVelocity starts from 50 degrees, and its clamp keeps the angle between 45 and 50.
        currentBall.GetComponent<Rigidbody>().velocity = GetVelocity(currentBall, Global.TARGET, 50f);
        // Impulse torque gives the ball spin as it flies.
        currentBall.GetComponent<Rigidbody>().AddTorque(-1, 0, -1, ForceMode.Impulse);

        // The owner's camera follows the ball, except in time trial or for a computer player.
        if (photonView.isMine && !Global.IS_TIME_TRIAL && !isArtificial)
        {
            MyCamera.instance.SmoothFollow();
        }
    }

    /// <summary>
    /// In time trial the next ball comes after 1.3 s instead of 2 s.
    /// </summary>
    IEnumerator NewBallToPlayer()
    {
            if (Global.IS_TIME_TRIAL)   //Time Trial
                yield return new WaitForSeconds(1.3f);
            else
                yield return new WaitForSeconds(2f);

            // Acts only if a throw is still pending and this client owns the view. Clearing the
            // flag at the end keeps a second pending run from moving the player again.
            if (isBallThrow && photonView.isMine)
            {
                if (Global.IS_TUTORIAL)
                {
                    // The tutorial repeats spot 1 until it succeeds, then moves to spot 2 after an
                    // extra 0.5 s.
                    if (!Global.IS_POS1_SUCCESS)
                    {
                        SetTutorialPosition(1);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.5f);
                        SetTutorialPosition(2);
                    }
                }
                else
					SetRandomPosition();

                isBallThrow = false;
            }
    }

    /// <summary>
    /// The owner's human swipe is sent to every client. Input then stays closed until AllocateBall
    /// gives the next ball.
    /// </summary>
    private void OnSwipe(float shootPower, float rightAngle)  // Subscribed as an EVENT
    {
        if (photonView.isMine && !isArtificial)
        {
            photonView.RPC("ShootTheBall", PhotonTargets.AllBuffered, shootPower, rightAngle);
            isBallThrow = true;
            Global.CAN_SWIPE = false;

            // Flags the swipe for the tutorial's score check.
            if(Global.IS_TUTORIAL && Global.CHECK_TUT_SCORE)
            {
                Global.IS_SWIPED = true;
            }
        }
    }

    /// <summary>
    /// Every copy despawns its ball if the pool still holds it. Only the owner resets the camera
    /// and destroys the networked player for all clients.
    /// </summary>
    private void OnManualRoomLeave()
    {
        if (PoolManager.Pools["Ball"] != null && PoolManager.Pools["Ball"].IsSpawned(currentBall))
        {
            PoolManager.Pools["Ball"].Despawn(currentBall);
        }

        if (photonView.isMine)
        {            
            MyCamera.instance.Reset(new Vector3(0f, 7f, 22f));
            PhotonNetwork.Destroy(gameObject);
        }
    }

    /// <summary>
    /// These four methods send a restart message to the peer; the matching RPC acts on the other
    /// client, not on the sender.
    /// </summary>
    public void SendRestartRequest()
    {
        if(photonView.isMine)
            photonView.RPC("SendOtherRestartRequest", PhotonTargets.AllBuffered);
    }

    public void AcceptRestartRequest()
    {
        if(photonView.isMine)
            photonView.RPC("AcceptOtherRestartRequest", PhotonTargets.AllBuffered);
    }

    public void RejectRestartRequest()
    {
        if (photonView.isMine)
            photonView.RPC("RejectOtherRestartRequest", PhotonTargets.AllBuffered);
    }

    public void CancelRestartRequest()
    {
        if (photonView.isMine)
            photonView.RPC("CancelOtherRestartRequest", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void SendOtherRestartRequest()
    {
        if (!photonView.isMine)
        {
            NetworkManager.instance.ShowRequestDialog();
        }
    }

    [PunRPC]
    public void AcceptOtherRestartRequest()
    {
        // Acts on the peer's copy, and also when this player is a computer one.
        if (!photonView.isMine || isArtificial)
        {
            NetworkManager.instance.OnRequestAccepted();
        }
    }

    [PunRPC]
    public void RejectOtherRestartRequest()
    {
        // The other client shows the rejection, while the client that rejected leaves the room
        // after one second.
        if (!photonView.isMine)
            NetworkManager.instance.OnRequestRejected();
        else
            StartCoroutine("CancelRequestAndLeave");
    }

    [PunRPC]
    public void CancelOtherRestartRequest()
    {
        if (!photonView.isMine)
            NetworkManager.instance.OnRequestCancel();
    }

    IEnumerator CancelRequestAndLeave()
    {
        yield return new WaitForSeconds(1);
        NetworkManager.instance.LeaveRoom();
    }
}
