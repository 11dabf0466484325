/*
 * Persistent audio singleton that holds the shared clips and plays one-shot sounds through
 * throwaway objects. Each frame it mutes the music when sound is off and muffles it outside
 * gameplay.
 */
using UnityEngine;

public class AudioGun : MonoBehaviour
{

    public static AudioGun Instance;

    public AudioClip acButton;
    public AudioClip acLand;
    public AudioClip acDeath;
    public AudioClip acEngineStart;

    public AudioSource BGM;
        public AudioLowPassFilter LowPass;
        float lowPassAmount = 0;

    public void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            // Runs Update once so the music volume and filter match the settings before the first
            // frame.
            Update();
        }
        else Destroy(gameObject);
    }

    public static void Shoot(AudioClip ac, float pitch = 1.0f, float volume = 1)
    {
        if (ac == null) return;
        if (!ButtonSound.SoundOn) return;

        GameObject go = new GameObject();
        AudioSource source = go.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.clip = ac;
        source.volume = volume;
        source.Play();

        // The temporary object outlives the clip by half a second and is then destroyed.
        Destroy(go, ac.length + 0.5f);
    }

    public void Update()
    {
            BGM.volume = (ButtonSound.SoundOn ? 1 : 0);

            LowPass.cutoffFrequency = (GameStateManager.CurrentState == GAME_STATE.GAME ? 5000 : 800);
    }
}
