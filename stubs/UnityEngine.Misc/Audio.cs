// Stand-in for UnityEngine's audio types (Unity engine): the game plays sound through FMOD, so these are names only.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour { }
}

// src has `using UnityEngine.Audio;`; a namespace needs a type to exist.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
