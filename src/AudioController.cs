using UnityEngine;

/// <summary>
/// Plays the kitchen's sound effects. PlayEffectInLoop and StopEffect are called every frame, so
/// both leave a source that is already in that state alone.
/// </summary>
public class AudioController : MonoBehaviour {

    public static AudioController Instance;

    void Awake() {
        Instance = this;
    }

    public void PlayEffect(AudioSource effect) {
        if (effect != null) {
            effect.Play();
        }
    }

    public void PlayEffectInLoop(AudioSource effect) {
        if (effect != null && !effect.isPlaying) {
            effect.loop = true;
            effect.Play();
        }
    }

    public void StopEffect(AudioSource effect) {
        if (effect != null && effect.isPlaying) {
            effect.Stop();
        }
    }
}
