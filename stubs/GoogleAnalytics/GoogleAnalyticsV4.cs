// Stand-in for the Google Analytics plugin for Unity (not Google's code): a plain tracker that logs each
// hit. The hit builders keep what they are given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
    public static GoogleAnalyticsV4 instance;

    public string androidTrackingCode;
    public string IOSTrackingCode;
    public string otherTrackingCode;
    public string productName;
    public string bundleIdentifier;

    void Awake() { instance = this; }

    /// <summary>
    /// Only logs, and the tracking codes are never read; the plugin sets up its native tracker with
    /// the code for the running platform.
    /// </summary>
    public void InitializeTracker() { Debug.Log("[GA] tracker " + productName + " " + bundleIdentifier); }
    public void StartSession() { Debug.Log("[GA] session start"); }
    public void SetUserIDOverride(string userID) { Debug.Log("[GA] user " + userID); }
    public void LogScreen(string title) { Debug.Log("[GA] screen " + title); }
    public void LogEvent(EventHitBuilder builder) { Debug.Log("[GA] event " + builder); }
    public void LogTransaction(TransactionHitBuilder builder) { Debug.Log("[GA] transaction " + builder); }
    public void LogItem(ItemHitBuilder builder) { Debug.Log("[GA] item " + builder); }
}

public abstract class HitBuilder<T> where T : HitBuilder<T> {
    readonly Dictionary<string, string> values = new Dictionary<string, string>();
    protected T Set(string key, object value) { values[key] = value == null ? "" : value.ToString(); return (T)this; }
    public override string ToString() { return string.Join(" ", values.Select(kv => kv.Key + "=" + kv.Value)); }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder> {
    public EventHitBuilder SetEventCategory(string category) { return Set("category", category); }
    public EventHitBuilder SetEventAction(string action) { return Set("action", action); }
    public EventHitBuilder SetEventLabel(string label) { return Set("label", label); }
    public EventHitBuilder SetEventValue(long value) { return Set("value", value); }
    public EventHitBuilder SetCustomDimension(int index, string value) { return Set("cd" + index, value); }
    public EventHitBuilder SetCustomMetric(int index, string value) { return Set("cm" + index, value); }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder> {
    public TransactionHitBuilder SetTransactionID(string id) { return Set("id", id); }
    public TransactionHitBuilder SetAffiliation(string affiliation) { return Set("affiliation", affiliation); }
    public TransactionHitBuilder SetRevenue(double revenue) { return Set("revenue", revenue); }
    public TransactionHitBuilder SetTax(double tax) { return Set("tax", tax); }
    public TransactionHitBuilder SetShipping(double shipping) { return Set("shipping", shipping); }
    public TransactionHitBuilder SetCurrencyCode(string code) { return Set("currency", code); }
}

public class ItemHitBuilder : HitBuilder<ItemHitBuilder> {
    public ItemHitBuilder SetTransactionID(string id) { return Set("id", id); }
    public ItemHitBuilder SetName(string name) { return Set("name", name); }
    public ItemHitBuilder SetSKU(string sku) { return Set("sku", sku); }
    public ItemHitBuilder SetCategory(string category) { return Set("category", category); }
    public ItemHitBuilder SetPrice(double price) { return Set("price", price); }
    public ItemHitBuilder SetQuantity(long quantity) { return Set("quantity", quantity); }
    public ItemHitBuilder SetCurrencyCode(string code) { return Set("currency", code); }
}
