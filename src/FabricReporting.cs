using UnityEngine;

/// <summary>
/// Reports errors that the game survives; they go to the error log.
/// </summary>
public static class FabricReporting {
    public static void ReportarError(string where, string message) {
        Debug.LogError("[" + where + "] " + message);
    }
}
