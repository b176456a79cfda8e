/*
 * Turns the scene's BridgeConstructor component on or off each time Toggle is called; the
 * component is found once, in Start.
 */
using UnityEngine;

public class BridgeToggle : MonoBehaviour {
    private BridgeConstructor _bridgeConstructor;

    private void Start()
    {
        _bridgeConstructor = FindObjectOfType<BridgeConstructor>();
    }

    public void Toggle()
    {
        _bridgeConstructor.enabled = !_bridgeConstructor.enabled;
    }
}
