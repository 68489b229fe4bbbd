/*
 * Calls Spawn on the Shoes of any Player-tagged collider entering this trigger.
 */
using UnityEngine;

public class Urn : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Shoes>().Spawn();
        }
    }
}
