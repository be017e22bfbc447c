/*
 * A serializable triple of whole-number x, y and z values.
 */
namespace KingdomDefense
{
    [System.Serializable]
    public struct Vector3InInt
    {
        public int x;
        public int y;
        public int z;
    }
}
