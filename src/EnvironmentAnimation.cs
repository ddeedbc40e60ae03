/*
 * Slides three menu panels in one after another, with particle bursts and a sound, whenever the
 * object is enabled, and snaps them back off-screen when it is disabled. A lock sprite is shown
 * while no stadium unlock is saved in PlayerPrefs, and Update hides it once it sees the saved
 * value 1. StopAnimation stops the particles one second after the last panel arrives, or at once
 * on disable.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentAnimation : MonoBehaviour
{
    public GameObject[] ObjectAnimations;
    public GameObject[] ParticlesSinglePlayer;
    private ParticleSystem[] ParticlesAnimation;

    public GameObject LockedSprite;

    public static EnvironmentAnimation GUIAnimation = null;

    /// <summary>
    /// Static, so every instance shares it. OnEnable rearms it, and Update clears it after hiding
    /// the lock once.
    /// </summary>
    public static bool RunOnce;

    // Use this for initialization
    void OnEnable()
    {
        RunOnce = true; //To run only once, for unlocking a new stadium during gameplay

        if (!PlayerPrefs.HasKey("StadiumUnlocked"))
        {
            LockedSprite.SetActive(true);
        }

        // Each of the three panels slides in 0.5 seconds after the one before, with particles and
        // a sound. Started by name so that StopCoroutine with the same string in OnAnimationEnd can
        // halt it.
        StartCoroutine("StartEnvironmentAnimation", 0.5f);
    }

    void OnDisable()
    {
        if (!PlayerPrefs.HasKey("StadiumUnlocked"))
        {
            LockedSprite.SetActive(true);
        }

        // Snaps the panels off-screen, cancels any pending StopAnimation and stops the particles
        // now, so the next enable starts from a clean state.
        EndEnvironmentAnimation();
        CancelInvoke("StopAnimation");
        StopAnimation();
    }

    void Update()
    {
        // GetInt returns 0 for a missing key, so nothing happens until the unlock is saved as 1.
        if (PlayerPrefs.GetInt("StadiumUnlocked") == 1 && RunOnce)
        {
            RunOnce = false;
            LockedSprite.SetActive(false);
        }
    }

    public IEnumerator StartEnvironmentAnimation(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        // Each tween moves a panel to its on-screen spot in 0.2 s, and Delay spaces the panels
        // apart.
        TweenPosition.Begin(ObjectAnimations[0], 0.2f, new Vector3(-176.6125f, 403.3445f, 0.0f));

        ParticlesAnimation = ParticlesSinglePlayer[0].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            // Emission is switched back on before Play because StopAnimation switches it off.
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();

        yield return new WaitForSeconds(Delay);
        TweenPosition.Begin(ObjectAnimations[1], 0.2f, new Vector3(207.5f, 18.99507f, 0.0f));

        ParticlesAnimation = ParticlesSinglePlayer[1].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();

        yield return new WaitForSeconds(Delay);
        TweenPosition.Begin(ObjectAnimations[2], 0.2f, new Vector3(-176.6125f, -325.5673f, 0.0f));

        ParticlesAnimation = ParticlesSinglePlayer[2].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();

        // Stops every panel's particles one second after the last panel arrives.
        Invoke("StopAnimation", 1.0f);
    }

    /// <summary>
    /// Zero-duration tweens place the panels off-screen at once.
    /// </summary>
    public void EndEnvironmentAnimation()
    {
        TweenPosition.Begin(ObjectAnimations[0], 0.0f, new Vector3(-1091.431f, 403.3445f, 0.0f));
        TweenPosition.Begin(ObjectAnimations[1], 0.0f, new Vector3(1085.100f, 132.1158f, 0.0f));
        TweenPosition.Begin(ObjectAnimations[2], 0.0f, new Vector3(-1056.883f, -149.7418f, 0.0f));
    }

    void StopAnimation()
    {
        ParticlesAnimation = ParticlesSinglePlayer[0].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = false;
            PS.Stop();
        }

        ParticlesAnimation = ParticlesSinglePlayer[1].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = false;
            PS.Stop();
        }

        ParticlesAnimation = ParticlesSinglePlayer[2].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = false;
            PS.Stop();
        }
    }

    void OnAnimationEnd()
    {
        Debug.Log("animation complete");
        // Stopping by name works here because OnEnable started the coroutine by name.
        StopCoroutine("StartEnvironmentAnimation");
    }

}
