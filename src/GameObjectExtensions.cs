using UnityEngine;

public static class GameObjectExtensions {
    /// <summary>
    /// The object's own active flag, whatever its parents are.
    /// </summary>
    public static bool GetActive(this GameObject go) {
        return go.activeSelf;
    }
}
