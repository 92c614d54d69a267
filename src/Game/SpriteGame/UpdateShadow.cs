/*
 * Holds the object's world y at the height captured by setPos(true) each frame while x and z move
 * freely; enabling the object turns the hold off until setPos is called again.
 */
using UnityEngine;

namespace Game.SpriteGame
{
    public class UpdateShadow : MonoBehaviour
    {
        private float mPosY;
        private bool mIsUpdate;

        void OnEnable()
        {
            mIsUpdate = false;
        }
        public void setPos(bool isUpdate)
        {

            mPosY = transform.position.y;
            mIsUpdate = isUpdate;
        }

        void Update()
        {
            if (mIsUpdate)
            {
                Vector3 pos = transform.position;
                pos.y = mPosY;
                transform.position = pos;
            }
        }

    }

}
