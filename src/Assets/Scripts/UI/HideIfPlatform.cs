using UnityEngine;

public class HideIfPlatform : MonoBehaviour {

    public bool hideOnAndroid = false;
    public bool hideOnIphone = false;

    void Start () {
        gameObject.SetActive( !hideOnAndroid);
    }
}
