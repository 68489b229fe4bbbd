/*
 * On player contact, plays the coin sound, adds 8 to 15 through GameManager.Money (which saves and
 * refreshes the UI), spawns the pickup effect and deactivates itself, so LevelGeneratorHelper can
 * turn it back on when its block is recycled.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            Singleton<GameManager>.Instance().sfxController.clip = Singleton<GameManager>.Instance().coinDragClip;
            Singleton<GameManager>.Instance().sfxController.Play();
            Singleton<GameManager>.Instance().Money += Random.Range(8, 16);
            Instantiate(Singleton<GameManager>.Instance().goldDrgEffect, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
    }
}
