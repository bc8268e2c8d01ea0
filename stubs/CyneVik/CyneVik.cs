// Stand-in for the CyneVik framework (CyneVik.GameConstructor, CyneVik.Ads): a singleton component made on first use,
// the game's settings object, and an ad manager whose networks are never ready.
using UnityEngine;

// SaveLoadManager reaches SingletonPrefab<T> with only `using CyneVik.GameConstructor;`, so it lives in that namespace.
namespace CyneVik.GameConstructor
{
    public class SingletonPrefab<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        // Made on a new GameObject when there is none yet (or the old one went with its scene).
        public static T Instance
        {
            get
            {
                if (!instance) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }

    public class GameConstructor : SingletonPrefab<GameConstructor>
    {
        public string unityAdGameId = "0000000";
    }
}

namespace CyneVik.Ads
{
    public class AdManager : CyneVik.GameConstructor.SingletonPrefab<AdManager>
    {
        public bool IsReadyAnyNetwork() { return false; }
    }
}
