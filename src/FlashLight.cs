/*
 * Plays a hit sound on every collision and, the first time the player touches it, awards money and
 * spawns a gold effect at the contact point.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour
{

    public bool goldIsCollected { get; set; }

    void OnCollisionEnter2D(Collision2D col)
    {
        Singleton<GameManager>.Instance().sfxController.clip = Singleton<GameManager>.Instance().hitLight;
        Singleton<GameManager>.Instance().sfxController.Play();

        if (col.transform.CompareTag("Player") && !goldIsCollected)
        {
            goldIsCollected = true;
            // Integer Random.Range excludes 12, so the reward is 8 to 11.
            Singleton<GameManager>.Instance().Money += UnityEngine.Random.Range(8, 12);

            if (col.contacts.Length > 0)
                Instantiate(Singleton<GameManager>.Instance().goldDrgEffect, col.contacts[0].point, Quaternion.identity);
        }
    }
}
