// Stands in for the Spine example asset SpineboyBeginnerModel: the example character that SpineboyBeginnerInput drives.
using UnityEngine;

namespace Spine.Unity.Examples
{
    public class SpineboyBeginnerModel : MonoBehaviour
    {
        public float speed = 5f;
        public float jumpSpeed = 8f;
        public float gravity = 20f;
        public int shots;
        float move, rise, ground;
        bool jumping;

        public void TryMove(float input) { move = input; }

        public void TryShoot() { shots++; }

        public void TryJump()
        {
            if (jumping) return;
            jumping = true;
            ground = transform.position.y;
            rise = jumpSpeed;
        }

        // Walks at speed times the input; a jump rises and falls back to where it started.
        void Update()
        {
            Vector3 p = transform.position;
            p.x += move * speed * Time.deltaTime;
            if (jumping)
            {
                p.y += rise * Time.deltaTime;
                rise -= gravity * Time.deltaTime;
                if (p.y <= ground) { p.y = ground; jumping = false; }
            }
            transform.position = p;
        }
    }
}
