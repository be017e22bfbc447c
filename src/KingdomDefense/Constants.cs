using UnityEngine;

namespace KingdomDefense
{
    // Camera limits that keep the cameras over the map (the build box is x -10..10, z -15..25).
    public static class Constants
    {
        public static readonly Vector3 MIN_CAMERA_POSITION = new Vector3(-10, 0, -35);
        public static readonly Vector3 MAX_CAMERA_POSITION = new Vector3(10, 0, 25);
        public static readonly Vector3 MIN_MAIN_CAMERA_POSITION = new Vector3(-20, 0, -35);
        public static readonly Vector3 MAX_MAIN_CAMERA_POSITION = new Vector3(20, 0, 25);
    }
}
