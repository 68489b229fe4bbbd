/*
 * Coroutine that shakes the main camera horizontally for a duration, then restores its original
 * local position.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraShake : MonoBehaviour {

    public IEnumerator Shake(float duration, float magnitude)
    {
        float elapsed = 0f;

        Vector3 originalCamPos = Camera.main.transform.localPosition;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // Damper stays 1 for the first 75% of the duration, then falls linearly: at 87.5%,
            // 4*0.875-3 = 0.5 gives half magnitude.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            Camera.main.transform.localPosition = new Vector3(x, originalCamPos.y, originalCamPos.z);

            yield return null;
        }

        Camera.main.transform.localPosition = originalCamPos;
    }
}
