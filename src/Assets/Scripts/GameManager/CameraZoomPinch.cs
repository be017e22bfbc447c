/*
 * Pinch-to-zoom for a chosen camera: while exactly two touches both move, it compares the finger
 * gap now with the gap one frame earlier and steps the camera's field of view up or down, kept
 * between 15 and 90 degrees.
 */
using UnityEngine;

namespace Assets.Scripts.GameManager
{
    public class CameraZoomPinch : MonoBehaviour
    {
        private Vector2 _prevDistZoom = new Vector2(0, 0);
        private Vector2 _curDistZoom = new Vector2(0, 0);
        /// <summary>
        /// Degrees added or removed on each qualifying frame; with 4, a frame takes 60 to 64 or to
        /// 56.
        /// </summary>
        public int _speedZoom = 4;

        public Camera selectedCamera;

        public float MINSCALEZOOM = 2f;
        public float MAXSCALEZOOM = 5f;

        private float _touchDeltaZoom = 0.0f;
        private float _speedTouch0Zoom = 0.0f;
        private float _speedTouch1Zoom = 0.0f;
        public float _minPinchSpeedZoom = 5.0f;
        public float _varianceInDistancesZoom = 5.0f;

        private void Update()
        {

            if (Input.touchCount == 2)
            {


                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        _curDistZoom = Input.GetTouch(0).position - Input.GetTouch(1).position;
                        // The earlier gap is rebuilt by subtracting each finger's movement this
                        // frame from its position, so no past-frame state is needed.
                        _prevDistZoom = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition)
                                     - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
                        _touchDeltaZoom = _curDistZoom.magnitude - _prevDistZoom.magnitude;

                        // Finger speed in pixels per second; both must beat _minPinchSpeedZoom, so
                        // a slow drift never zooms.
                        _speedTouch0Zoom = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
                        _speedTouch1Zoom = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;


                        // Closing fingers widens the view. With a variance of 5, a shrink or a
                        // spread of at least 4 pixels counts, so small jitter changes nothing.
                        if ((_touchDeltaZoom + _varianceInDistancesZoom <= 1) && _speedTouch0Zoom > _minPinchSpeedZoom && _speedTouch1Zoom > _minPinchSpeedZoom)
                        {
                            // Example: the gap shrinks from 100 to 90 pixels, delta -10; a field
                            // of view of 88 becomes 92, clamped to 90.
                            selectedCamera.fieldOfView = Mathf.Clamp(selectedCamera.fieldOfView + 1 * _speedZoom, 15, 90);
                        }
                        if (_touchDeltaZoom - _varianceInDistancesZoom >= -1 && _speedTouch0Zoom > _minPinchSpeedZoom && _speedTouch1Zoom > _minPinchSpeedZoom)
                        {
                            selectedCamera.fieldOfView = Mathf.Clamp(selectedCamera.fieldOfView - 1 * _speedZoom, 15, 90);

                        }

                    }
                }
            }
        }
    }
}
