/*
 * Plays a staged entrance for four UI objects whenever the component is enabled. After each
 * half-second wait, a coroutine tweens the next object into place, starts every particle system
 * under the matching particle root and plays a collision sound. A second after the fourth step,
 * all particles stop. Disabling snaps the objects back to distant x positions and stops the
 * particles, so each enable replays from the same start. Both arrays need at least four entries.
 */
using UnityEngine;
using System.Collections;

public class AnimationEventListner : MonoBehaviour
{
    public GameObject[] ObjectAnimations;
    public GameObject[] ParticlesSinglePlayer;

    /// <summary>
    /// Reused scratch array, refilled from one particle root before each loop.
    /// </summary>
    private ParticleSystem[] ParticlesAnimation;

    public static AnimationEventListner GUIAnimation;

    void OnEnable()
    {
        // Started by name so OnAnimationEnd can stop it; the 0.5f delay comes before each of the
        // four steps.
        StartCoroutine("SinglePlayerStartAnimation", 0.5f);
    }

    void OnDisable()
    {
        SinglePlayerEndAnimation();
        // Cancelling first keeps a stop queued by an earlier run from firing after a later
        // re-enable.
        CancelInvoke("StopAnimation");
        StopAnimation();
    }

    IEnumerator SinglePlayerStartAnimation(float Delay)
    {
        yield return new WaitForSeconds(Delay);

        // Each tween lasts 0.2s, shorter than the 0.5s gap, so the objects arrive one at a time.
        TweenPosition.Begin(ObjectAnimations[0], 0.2f, new Vector3(-182.25f, 387f, 0f));
        ParticlesAnimation = ParticlesSinglePlayer[0].GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();
        
        yield return new WaitForSeconds(Delay);
        TweenPosition.Begin(ObjectAnimations[1], 0.2f, new Vector3(236.96f, 7.687f, 0f));
        ParticlesAnimation = ParticlesSinglePlayer[1].GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();
        
        yield return new WaitForSeconds(Delay);
        TweenPosition.Begin(ObjectAnimations[2], 0.2f, new Vector3(-210.1f, 79.7f, 0f));
        ParticlesAnimation = ParticlesSinglePlayer[2].GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();
        
        yield return new WaitForSeconds(Delay);
        TweenPosition.Begin(ObjectAnimations[3], 0.2f, new Vector3(83.9f, -283f, 0f));
        ParticlesAnimation = ParticlesSinglePlayer[3].GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = true;
            PS.Play();
        }
        SoundManager.instance.level_collision.Play();
        
        // Particles run one more second after the last object lands.
        Invoke("StopAnimation", 1.0f);
    }
    /// <summary>
    /// Zero-duration tweens jump at once; only x differs from the entry targets.
    /// </summary>
    private void SinglePlayerEndAnimation()
    {
        TweenPosition.Begin(ObjectAnimations[0], 0f, new Vector3(-1100f, 387f, 0f));
        TweenPosition.Begin(ObjectAnimations[1], 0f, new Vector3(1053.205f, 7.687f, 0f));
        TweenPosition.Begin(ObjectAnimations[2], 0f, new Vector3(-1100f, 79.7f, 0f));
        TweenPosition.Begin(ObjectAnimations[3], 0f, new Vector3(1053.205f, -283, 0f));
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
        ParticlesAnimation = ParticlesSinglePlayer[3].GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem PS in ParticlesAnimation)
        {
            PS.enableEmission = false;
            PS.Stop();
        }
    }
    /// <summary>
    /// Stopping the coroutine early also skips the delayed StopAnimation, so particles already
    /// started keep running until disable.
    /// </summary>
    void OnAnimationEnd()
    {
        StopCoroutine("SinglePlayerStartAnimation");
    }
}
