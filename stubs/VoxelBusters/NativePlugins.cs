// Stand-in for VoxelBusters Cross-Platform Native Plugins (not their code): billing, notifications and
// sharing. Billing answers unpaid: a product request returns the products asked for, and a purchase ends
// failed unless a test has called Billing.StandInPayNextPurchase (the stand-in's own method, not the
// plugin's). Local notifications are recorded; a test or the example host may deliver a remote
// notification with NotificationService.StandInDeliverRemoteNotification. Registering for remote
// notifications answers with a device token; sharing reports that the view was closed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.Utility {

    /// <summary>
    /// Does nothing in this stub, while the plugin registers the chosen badge, sound and alert
    /// types with the platform.
    /// </summary>
    public static class StringExtensions {
        public static string GetPrintableString(this string value) { return value ?? "NULL"; }
    }
}

namespace VoxelBusters.NativePlugins {

    public static class NPBinding {
        public static Billing Billing { get; } = new Billing();
        public static NotificationService NotificationService { get; } = new NotificationService();
        public static Sharing Sharing { get; } = new Sharing();
    }

    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED, REFUNDED }

    public class BillingProduct {
        public BillingProduct(string productIdentifier, string localizedPrice = "0.99", string currencyCode = "USD") {
            ProductIdentifier = productIdentifier;
            Name = productIdentifier;
            LocalizedPrice = localizedPrice;
            CurrencyCode = currencyCode;
        }
        public string ProductIdentifier { get; private set; }
        public string Name { get; set; }
        public string LocalizedPrice { get; set; }
        public string CurrencyCode { get; set; }
        public float Price { get { return float.TryParse(LocalizedPrice, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float p) ? p : 0f; } }
    }

    public class BillingTransaction {
        public string ProductIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public string TransactionIdentifier { get; internal set; }
        public string TransactionReceipt { get; internal set; }
        public string RawPurchaseData { get; internal set; }
        public string Error { get; internal set; }
    }

    public class Billing {
        public delegate void RequestForBillingProductsCompletion(BillingProduct[] _regProductsList, string _error);
        public delegate void BuyProductCompletion(BillingTransaction _transaction);

        public static event RequestForBillingProductsCompletion DidFinishProductsRequestEvent;
        public static event BuyProductCompletion DidFinishProductPurchaseEvent;

        static int paidPurchases, transactions;

        static Billing() { Runtime.resets.Add(() => { paidPurchases = 0; DidFinishProductsRequestEvent = null; DidFinishProductPurchaseEvent = null; }); }

        /// <summary>Stand-in's own: the next purchase succeeds. Only a test calls this.</summary>
        public static void StandInPayNextPurchase() { paidPurchases++; }

        public void RequestForBillingProducts(BillingProduct[] products) {
            BillingProduct[] found = (products ?? new BillingProduct[0]).ToArray();
            Runtime.NextFrame(() => { if (DidFinishProductsRequestEvent != null) DidFinishProductsRequestEvent(found, null); });
        }

        public void BuyProduct(string productIdentifier) {
            bool paid = paidPurchases > 0;
            if (paid) paidPurchases--;
            string id = "stand-in-" + (++transactions);
            BillingTransaction t = new BillingTransaction {
                ProductIdentifier = productIdentifier,
                TransactionState = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                TransactionIdentifier = id,
                TransactionReceipt = paid ? "receipt-" + id : null,
                RawPurchaseData = paid ? "{\"productId\":\"" + productIdentifier + "\",\"orderId\":\"" + id + "\"}" : null,
                Error = paid ? null : "Payment declined (billing stand-in)"
            };
            Runtime.NextFrame(() => { if (DidFinishProductPurchaseEvent != null) DidFinishProductPurchaseEvent(t); });
        }

    }

    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public enum eNotificationRepeatInterval { NONE, MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }

    public class CrossPlatformNotification {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }
    }

    public class NotificationService {
        public delegate void RegisterForRemoteNotificationCompletion(string _deviceToken, string _error);
        public delegate void ReceivedNotificationResponse(CrossPlatformNotification _notification);

        public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

        static readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

        static NotificationService() { Runtime.resets.Add(() => { scheduled.Clear(); DidFinishRegisterForRemoteNotificationEvent = null; DidReceiveRemoteNotificationEvent = null; }); }

        /// <summary>Stand-in's own: the local notifications scheduled and not cancelled.</summary>
        public static IReadOnlyList<CrossPlatformNotification> StandInScheduledNotifications { get { return scheduled; } }

        /// <summary>Stand-in's own: a remote notification with this payload arrives.</summary>
        public static void StandInDeliverRemoteNotification(IDictionary userInfo) {
            CrossPlatformNotification n = new CrossPlatformNotification { UserInfo = userInfo, FireDate = DateTime.Now };
            Runtime.NextFrame(() => { if (DidReceiveRemoteNotificationEvent != null) DidReceiveRemoteNotificationEvent(n); });
        }

        /// <summary>
        /// Empty in this stub, unlike the plugin, which registers these badge, sound and alert
        /// types with the platform.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType types) { }

        /// <summary>The platform's push service answers with the device token a second later.</summary>
        public void RegisterForRemoteNotifications() {
            Runtime.Schedule(() => {
                if (DidFinishRegisterForRemoteNotificationEvent != null) DidFinishRegisterForRemoteNotificationEvent("stand-in-device-token", null);
            }, 1f);
        }

        /// <summary>
        /// Empty in this stub, while the plugin removes the app's notifications already shown on
        /// the device.
        /// </summary>
        public void ClearNotifications() { }

        public void CancelAllLocalNotification() { scheduled.Clear(); }

        public string ScheduleLocalNotification(CrossPlatformNotification notification) {
            scheduled.Add(notification);
            return "local-" + scheduled.Count;
        }
    }

    public enum eShareResult { CLOSED, SUCCEEDED }

    public class FBShareComposer {
        public string Text { get; set; }
        public bool HasScreenshot { get; private set; }
        public void AttachScreenShot() { HasScreenshot = true; }
    }

    public class Sharing {
        public delegate void SharingCompletion(eShareResult _result);

        public void ShowView(FBShareComposer composer, SharingCompletion onCompletion) {
            Debug.Log("[Sharing] Facebook share: " + composer.Text);
            Runtime.NextFrame(() => { if (onCompletion != null) onCompletion(eShareResult.CLOSED); });
        }
    }
}
