// Stands in for the Spine example asset SpineboyBeginnerModel: the state of the example character that SpineboyBeginnerInput drives.
using System;
using System.Collections;
using UnityEngine;

namespace Spine.Unity.Examples
{
    public enum SpineBeginnerBodyState { Idle, Running, Jumping }

    public class SpineboyBeginnerModel : MonoBehaviour
    {
        public SpineBeginnerBodyState state;
        public bool facingLeft;
        public float currentSpeed;
        public float runSpeed = 5f;
        public float shootInterval = 0.12f;

        float lastShootTime = float.NegativeInfinity;
        public event Action ShootEvent;

        public void TryJump() { StartCoroutine(JumpRoutine()); }

        public void TryShoot()
        {
            float currentTime = Time.time;
            if (currentTime - lastShootTime > shootInterval)
            {
                lastShootTime = currentTime;
                ShootEvent?.Invoke();
            }
        }

        public void TryMove(float speed)
        {
            currentSpeed = speed;
            if (speed != 0) facingLeft = speed < 0f;
            if (state != SpineBeginnerBodyState.Jumping)
                state = speed == 0 ? SpineBeginnerBodyState.Idle : SpineBeginnerBodyState.Running;
        }

        void Update()
        {
            transform.Translate(Vector3.right * (currentSpeed * runSpeed * Time.deltaTime));
        }

        IEnumerator JumpRoutine()
        {
            if (state == SpineBeginnerBodyState.Jumping) yield break;
            state = SpineBeginnerBodyState.Jumping;
            // Rises for half the jump time, then falls back to the starting height.
            const float half = 0.6f, jumpPower = 20f;
            float startY = transform.localPosition.y;
            for (float t = 0; t < half; t += Time.deltaTime)
            {
                transform.Translate(Vector3.up * (jumpPower * (half - t) * Time.deltaTime));
                yield return null;
            }
            for (float t = 0; t < half; t += Time.deltaTime)
            {
                transform.Translate(Vector3.down * (jumpPower * t * Time.deltaTime));
                yield return null;
            }
            var p = transform.localPosition;
            transform.localPosition = new Vector3(p.x, startY, p.z);
            state = currentSpeed == 0 ? SpineBeginnerBodyState.Idle : SpineBeginnerBodyState.Running;
        }
    }
}
