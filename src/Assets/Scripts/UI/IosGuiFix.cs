/*
 * Declares iPad and iPhone flags and a private done flag that OnEnable checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class IosGuiFix : MonoBehaviour {

    public bool ifIpad = false;
    public bool ifIphone = false;

    private bool done = false;

    void OnEnable() {
        if (done)
            return;
    }

}
