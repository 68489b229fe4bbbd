/*
 * Plays the assigned ambient clip on the required AudioSource when the object starts.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{

    private AudioSource audioSource;
    public AudioClip ambient;

	// Use this for initialization
	void Start ()
	{
	    audioSource = GetComponent<AudioSource>();
	    // Assigned before Play, so the ambient clip is what starts.
	    audioSource.clip = ambient;
	    
	   AmbientStart();	
	}

    private void AmbientStart()
    {
        audioSource.Play();
    }

    private void AmbientStop()
    {
        audioSource.Stop();
    }
}
