/*
 * Holds the game's named audio sources and publishes itself as a static instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioSource main, bounceBoard, bounceFloor, bounceNet, basket, ballThrow, powerUp, netBurning, win, gameOver, ballFlames, WinGame, level_collision, perfect, Epic, Amezing, welldone;
	public static SoundManager instance;

	void Awake () {
		// A later Awake in another copy replaces this reference.
		instance = this;
	}
}
