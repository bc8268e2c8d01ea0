/*
 * Passes ints straight through to Unity's PlayerPrefs and stores booleans as the ints 1 and 0
 * under the same keys, so one key can be read either way.
 */
using UnityEngine;

namespace PROJECT.General
{
    public static class PlayerPrefsX
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            // Only a stored 1 reads as true, so a stored 2 gives false; a missing key yields the
            // default, turned into 1 or 0 before the lookup.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }
    }
}
