/*
 * Holds a global stop flag, and stopping also unloads unused assets to free memory; resuming only
 * clears the flag.
 */
using UnityEngine;

public class GlobalActions : MonoBehaviour {
    public static bool _is_unity3d_stopped = false;

    private void Start () {}
	
    private void Update () {}

    public static void SetUnityStop(bool is_stop) {
        _is_unity3d_stopped = is_stop;

        if (_is_unity3d_stopped) {
            ReleaseMemory();
        }
        else {
            // UI的显示，由OC直接在正确的时机进行调用，这里不作处理
        }
    }

    public static void ReleaseMemory() {
        Resources.UnloadUnusedAssets();
    }
}
