// Stand-in for the FMOD Studio API (FMOD.Studio): event instances, VCAs and buses that hold their state; no sound is made.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        IMMEDIATE
    }

    public class EventInstance
    {
        private readonly string path;
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private ATTRIBUTES_3D attributes;
        private bool playing;

        internal EventInstance(string path)
        {
            this.path = path;
        }

        public void start()
        {
            playing = true;
        }

        public void stop(STOP_MODE mode)
        {
            playing = false;
        }

        public void setParameterValue(string name, float value)
        {
            parameters[name] = value;
        }

        public void set3DAttributes(ATTRIBUTES_3D attributes)
        {
            this.attributes = attributes;
        }
    }

    public class VCA
    {
        private float volume = 1f;

        public void setVolume(float volume)
        {
            this.volume = volume;
        }
    }

    public class Bus
    {
        private float volume = 1f;

        public void setVolume(float volume)
        {
            this.volume = volume;
        }
    }
}
