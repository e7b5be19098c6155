/*
 * Singleton that plays three assigned audio sources for button clicks, arrow launches and arrow
 * hits. Launch and hit sounds get a random pitch between 0.5 and 1.5 on each play, so repeated
 * sounds vary.
 */
using UnityEngine;
using Singleton;

[RequireComponent (typeof (AudioSource))]
public class AudioController : Singleton<AudioController> {
    private static bool spawned = false;

    [SerializeField]
    private AudioSource audio_source_ui;
    [SerializeField]
    private AudioSource audio_source_arrow_launch;
    [SerializeField]
    private AudioSource audio_source_arrow_stucked;

    private void Awake () {
    }

    private void Start () {
        // Launch volume is set to a quarter, below the full-volume hit sound.
        audio_source_arrow_launch.volume = 0.25f;
        audio_source_arrow_stucked.volume = 1f;
    }

    private void Update () {
        if (Input.GetMouseButtonDown (0)) {
        }
    }

    public void PlayButtonSound () {
        audio_source_ui.Play ();
    }

    public void PlayArrowStuckedSound () {
        audio_source_arrow_stucked.pitch = Random.Range (0.5f, 1.5f);
        audio_source_arrow_stucked.Play ();
    }

    public void PlayArrowLaunchedSound () {
        audio_source_arrow_launch.pitch = Random.Range (0.5f, 1.5f);
        audio_source_arrow_launch.Play ();
    }
}
