/*
 * On Awake, turns on Amplitude logging and initialises the shared instance with the debug or
 * release key, chosen by build type.
 */
using UnityEngine;

public class AmplitudeSetup : MonoBehaviour {
    void Awake() {
        Amplitude amplitude = Amplitude.Instance;
        amplitude.logging = true;
        if (Debug.isDebugBuild) {
            amplitude.init("AMPLITUDE_DEBUG_API_KEY");
        }
        else {
            amplitude.init("AMPLITUDE_RELEASE_API_KEY");
        }
    }
}
