// Stand-in for the FMOD low-level API (namespace FMOD): the 3D attributes handed to an event.
namespace FMOD
{
    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
    }
}
