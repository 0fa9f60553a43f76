/*
 * Plays audio for one shape: either the step sound or one sound picked at random. An empty list
 * plays nothing.
 */
using UnityEngine;

public class VoiceSystem : MonoBehaviour {
    
    public AudioSource[] sounds;
    public AudioSource stepSound;

	void Start () {
	}

	void Update () {
        
    }

    public void PlayStepSound()
    {
        stepSound.Play();
    }

    public void PlayRandom()
    {
        int len = sounds.Length;
        if(len > 0)
        {
            int c = Random.Range(0, len);
            sounds[c].Play();
        }
    }

}
