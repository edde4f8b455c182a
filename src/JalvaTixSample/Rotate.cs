/*
 * Spins the GameObject about rotateAxis at rotateSpeed degrees per second, scaled by frame time so
 * the speed does not depend on frame rate.
 */
using UnityEngine;

namespace JalvaTixSample
{
    [AddComponentMenu ("JalvaTixSample/Rotate")]
    public class Rotate : MonoBehaviour
    {
        public float rotateSpeed = 90f;
        public Vector3 rotateAxis = new Vector3 (0.5f, 1f, 0.25f);

        private void Update ()
        {
            transform.Rotate (rotateAxis, rotateSpeed * Time.deltaTime);
        }
    }
}
