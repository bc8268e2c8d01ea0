using UnityEngine;

public class HideIfPlatform : MonoBehaviour {

    public bool hideOnAndroid = false;
    public bool hideOnIphone = false;

    void Start () {
#if UNITY_ANDROID
        gameObject.SetActive( !hideOnAndroid);
#elif UNITY_IOS
        gameObject.SetActive( !hideOnIphone);
#endif
    }
}
