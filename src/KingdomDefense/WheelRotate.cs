/*
 * Spins up to four wheel objects at 90 degrees per second each frame, but only while a unit script
 * is set and it is not attacking. Left and right wheels turn in opposite directions so both roll
 * forward.
 */
using UnityEngine;

namespace KingdomDefense {
    class WheelRotate : MonoBehaviour {
        public GameBaseUnitScript script;
        public GameObject leftWheel;
        public GameObject rightWheel;
        public GameObject leftWheelBack;
        public GameObject rightWheelBack;

        /// <summary>
        /// 0 rotates about each wheel's local y axis and 1 about local x; any other value leaves
        /// the wheels still.
        /// </summary>
        public int RotateType;

        void Start() {

        }

        void Update() {
            RotateTransform(0f, 0f);
        }

        /// <summary>
        /// xNum and yNum are not read; the rate comes only from Time.deltaTime, so rotation does
        /// not depend on frame rate.
        /// </summary>
        void RotateTransform(float xNum, float yNum) {
            if (script && !script._isAttacking) {
                if (RotateType == 0) {
                    if (leftWheel)
                        leftWheel.transform.Rotate(0, Time.deltaTime * 90, 0);
                    if (rightWheel)
                        rightWheel.transform.Rotate(0, Time.deltaTime * -90, 0);
                    if (leftWheelBack)
                        leftWheelBack.transform.Rotate(0, Time.deltaTime * 90, 0);
                    if (rightWheelBack)
                        rightWheelBack.transform.Rotate(0, Time.deltaTime * -90, 0);
                }

                if (RotateType == 1) {
                    if (leftWheel)
                        leftWheel.transform.Rotate(Time.deltaTime * -90, 0, 0);
                    if (rightWheel)
                        rightWheel.transform.Rotate(Time.deltaTime * 90, 0, 0);
                    if (leftWheelBack)
                        leftWheelBack.transform.Rotate(Time.deltaTime * -90, 0, 0);
                    if (rightWheelBack)
                        rightWheelBack.transform.Rotate(Time.deltaTime * 90, 0, 0);
                }
            }
        }
    }
}
