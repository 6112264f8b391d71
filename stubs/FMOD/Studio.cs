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
        private bool released;

        internal EventInstance(string path)
        {
            this.path = path;
        }

        public void start()
        {
            playing = !released;
        }

        public void stop(STOP_MODE mode)
        {
            playing = false;
        }

        // Marks the instance to be freed once it stops; a released instance does not start again.
        public void release()
        {
            released = true;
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

    // Handles, as in FMOD: a default (never fetched) handle is invalid and its calls do nothing.
    public struct VCA
    {
        private readonly Volume state;

        internal VCA(Volume state)
        {
            this.state = state;
        }

        public void setVolume(float volume)
        {
            if (state != null)
                state.value = volume;
        }
    }

    public struct Bus
    {
        private readonly Volume state;

        internal Bus(Volume state)
        {
            this.state = state;
        }

        public void setVolume(float volume)
        {
            if (state != null)
                state.value = volume;
        }
    }

    internal sealed class Volume
    {
        internal float value = 1f;
    }
}
