/*
 * Jitters the camera's position and x/y tilt after shake(), lowering the jitter by a fixed step
 * each frame until it reaches zero.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    Vector3 originPosition;
    Quaternion originRotation;
    float shake_decay;
    float shake_intensity;

    void Update()
    {

        if (shake_intensity > 0)
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            // x and y are offset by up to a fifth of the intensity, while z and w keep their
            // origin values.
            transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.z,
                originRotation.w);
            shake_intensity -= shake_decay;
        }
    }

    public void shake()
    {
        originPosition = transform.position;
        originRotation = transform.rotation;
        // 0.02 falling by 0.0005 per Update gives 40 frames of shake; calling again restarts it
        // from the current transform.
        shake_intensity = .02f;
        shake_decay = 0.0005f;

    }
}
