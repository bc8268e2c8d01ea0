// Stand-in for FMOD Studio 1.x and its Unity integration (FMOD, FMOD.Studio, FMODUnity): nothing is heard;
// event instances keep their playback state and parameters, and one-shots are listed for a test to read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE }

    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
        public Vector3 velocity;
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE { PLAYING, STOPPED }

    public enum STOP_MODE { ALLOWFADEOUT }

    // A handle, as in FMOD: copies share one state. A never created (default) handle is invalid.
    public struct EventInstance
    {
        class State
        {
            public string path;
            public bool playing;
            public ATTRIBUTES_3D attributes;
            public Dictionary<string, float> parameters = new Dictionary<string, float>();
        }

        State state;

        internal EventInstance(string path) { state = new State { path = path }; }

        public RESULT start()
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.playing = true;
            return RESULT.OK;
        }

        // The stand-in has no fade: the event stops at once.
        public RESULT stop(STOP_MODE mode)
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.playing = false;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE playbackState)
        {
            playbackState = state != null && state.playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
            return state == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT set3DAttributes(FMOD.ATTRIBUTES_3D attributes)
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.attributes = attributes;
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.parameters[name] = value;
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        // Paths of the one-shots played, in order.
        public static List<string> oneShots = new List<string>();

        public static FMOD.Studio.EventInstance CreateInstance(string path)
        {
            return new FMOD.Studio.EventInstance(path);
        }

        public static void PlayOneShot(string eventPath, Vector3 position = default(Vector3))
        {
            oneShots.Add(eventPath);
        }
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(GameObject go, Rigidbody rigidbody = null)
        {
            FMOD.ATTRIBUTES_3D attributes = new FMOD.ATTRIBUTES_3D();
            attributes.position = go.transform.position;
            if (rigidbody) attributes.velocity = rigidbody.velocity;
            return attributes;
        }
    }
}
