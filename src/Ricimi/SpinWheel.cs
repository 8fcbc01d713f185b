/*
 * Spins the object about z by 270 degrees over 3 seconds, eased by AnimationCurve, one spin at a
 * time.
 */
using UnityEngine;
using System.Collections;

namespace Ricimi
{
    public class SpinWheel : MonoBehaviour
    {
        public AnimationCurve AnimationCurve;

        private bool m_spinning;

        public void Spin()
        {
            // m_spinning stays set for the whole coroutine, so Spin calls made during a spin are
            // ignored.
            if (!m_spinning)
                StartCoroutine(DoSpin());
        }

        private IEnumerator DoSpin()
        {
            m_spinning = true;

            float timer = 0;
            float startAngle = transform.eulerAngles.z;
            float time = 3.0f;
            float maxAngle = 270.0f;

            while (timer < time)
            {
                // The curve value times 270 is added to the start angle, so a curve value of 0.5
                // gives a 135-degree turn.
                float angle = AnimationCurve.Evaluate(timer / time) * maxAngle;
                transform.eulerAngles = new Vector3(0, 0, angle + startAngle);
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            // Snaps to exactly 270 degrees past the start, whatever the curve's last sampled value
            // was.
            transform.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);

            m_spinning = false;
        }
    }
}
