/*
 * Sells in-app products, with the game's server brokering each sale around the store binding.
 * LoadProducts replaces the product list and asks the store for prices, which arrive in
 * DidFinishProductsRequestEvent. BuyProduct then chains the server call, the store's purchase
 * event and Validate. The paying flag blocks any other purchase or restore until Validate's reply
 * or FailPurchase clears it. A charged purchase is written to PlayerPrefs before validation, and
 * that entry is deleted only when the server accepts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// In-app purchases. The products come from the server configuration and their prices from the
/// store. A purchase takes three steps: the server opens a temporary payment, the store charges, and
/// the server validates the store's receipt; only then does the caller's callback run. A purchase the
/// store charged and the server could not validate is kept and sent again by RestorePurchase.
/// </summary>
public class Payments : MonoBehaviour {
    /// <summary>
    /// Set in Awake, and the object survives scene loads, so other scripts reach the single
    /// purchaser through this field.
    /// </summary>
    public static Payments instance;

    public enum TypeProduct {
        Pack = 1,
        PackPremium,
        Offer,
        Tournament
    }

    /// <summary>
    /// PlayerPrefs key for the charged but unvalidated purchase, stored as five newline-separated
    /// fields: raw data, receipt, transaction id, product id and temporary payment reference, in
    /// the order RestorePurchase reads them back.
    /// </summary>
    const string PREF_PENDING = "pending_payment";

    List<PRINOTRAProduct> products = new List<PRINOTRAProduct>();
    bool productsLoaded;
    /// <summary>
    /// True from BuyProduct or RestorePurchase until the validation reply or FailPurchase;
    /// meanwhile new purchases and restores are dropped, and store purchase events are handled only
    /// while it is true.
    /// </summary>
    bool paying;
    PRINOTRAProduct productBeingBought;
    string temporalPaymentReference;
    Action<PRINOTRAProduct, JSONNode> purchaseCallback;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable() {
        Billing.DidFinishProductsRequestEvent += DidFinishProductsRequestEvent;
        Billing.DidFinishProductPurchaseEvent += DidFinishProductPurchaseEvent;
    }

    void OnDisable() {
        Billing.DidFinishProductsRequestEvent -= DidFinishProductsRequestEvent;
        Billing.DidFinishProductPurchaseEvent -= DidFinishProductPurchaseEvent;
    }

    /// <summary>
    /// The store identifier is the server id with a prefix (id 12 gives "product_12"); price
    /// matching and the analytics call both rely on this same form.
    /// </summary>
    static string StoreID(PRINOTRAProduct product) {
        return "product_" + product.GetID();
    }

    #region Products
    /// <summary>
    /// Takes the server's product list and asks the store for their prices.
    /// </summary>
    public void LoadProducts(JSONNode data) {
        // Builds new product objects, so ones obtained earlier are no longer returned by the
        // lookups below, and HasProducts reads false until the store answers.
        products = data.Childs.Select(p => new PRINOTRAProduct(p)).ToList();
        productsLoaded = false;
        NPBinding.Billing.RequestForBillingProducts(products.Select(p => new BillingProduct(StoreID(p))).ToArray());
    }

    void DidFinishProductsRequestEvent(BillingProduct[] storeProducts, string error) {
        // On error productsLoaded stays false, so HasProducts keeps returning false until a later
        // LoadProducts gets prices.
        if (error != null) {
            FabricReporting.ReportarError("Payments", "Products request: " + error);
            return;
        }
        foreach (BillingProduct storeProduct in storeProducts) {
            PRINOTRAProduct product = products.FirstOrDefault(p => StoreID(p) == storeProduct.ProductIdentifier);
            // Store entries with no matching server product are skipped; a server product the
            // store did not return keeps no store data or price.
            if (product == null) {
                continue;
            }
            product.SetBillingProduct(storeProduct);
            product.SetLocalizedPrice(storeProduct.LocalizedPrice);
            product.Price = storeProduct.Price;
        }
        productsLoaded = true;
    }

    public bool HasProducts() {
        return productsLoaded && products.Count > 0;
    }

    public PRINOTRAProduct GetProductByType(TypeProduct type, int packs) {
        // Gives the first product with both this type and this pack count, or null when none
        // matches.
        return products.FirstOrDefault(p => p.GetTypeProduct() == type && p.GetPacks() == packs);
    }

    /// <summary>
    /// Null for an id that is not a product.
    /// </summary>
    public PRINOTRAProduct GetProductByID(int id) {
        return products.FirstOrDefault(p => p.GetID() == id);
    }

    public PRINOTRAProduct GetTournamentPaymentBundle() {
        return products.FirstOrDefault(p => p.GetTypeProduct() == TypeProduct.Tournament);
    }
    #endregion

    #region Purchase
    public bool IsPaying() {
        return paying;
    }

    /// <summary>
    /// The callback runs only once the store has charged and the server has validated the purchase.
    /// </summary>
    public void BuyProduct(PRINOTRAProduct product, Action<PRINOTRAProduct, JSONNode> callback) {
        // A call during a running purchase or restore, or with a null product, is dropped without
        // calling back.
        if (paying || product == null) {
            return;
        }
        paying = true;
        productBeingBought = product;
        purchaseCallback = callback;
        WWWForm form = new WWWForm();
        form.AddField("id_product", product.GetID());
        Services.instance.GetService("InAPPPurchases", "insertTemporalPayment", form, InsertTemporalPaymentCB);
    }

    void InsertTemporalPaymentCB(JSONNode response) {
        if (!Services.IsCorrectStatus(response["status"].AsInt)) {
            FailPurchase("Temporal payment refused");
            return;
        }
        // Kept so Validate and the saved pending entry can tie the store charge to this server
        // payment.
        temporalPaymentReference = response["InAPPPurchases"]["referencia"].Value;
        NPBinding.Billing.BuyProduct(productBeingBought.GetBillingProduct().ProductIdentifier);
    }

    void DidFinishProductPurchaseEvent(BillingTransaction transaction) {
        // Purchase events that arrive while no purchase is running are ignored.
        if (!paying) {
            return;
        }
        // Any state other than PURCHASED ends the purchase as failed, reporting the transaction's
        // error text.
        if (transaction.TransactionState != eBillingTransactionState.PURCHASED) {
            FailPurchase(transaction.Error);
            return;
        }
        PRINOTRATransaction purchase = new PRINOTRATransaction(transaction, productBeingBought, temporalPaymentReference);
        // Saved before the server call, so a charge survives a failed validation or the app
        // closing and can be sent again by RestorePurchase.
        PlayerPrefs.SetString(PREF_PENDING, string.Join("\n", new[] { purchase.GetRawPurchaseData(), purchase.GetTransactionReceipt(),
            purchase.GetTransactionIdentifier(), productBeingBought.GetID().ToString(), temporalPaymentReference }));
        Validate(purchase, purchaseCallback);
    }

    void Validate(PRINOTRATransaction purchase, Action<PRINOTRAProduct, JSONNode> callback) {
        WWWForm form = new WWWForm();
        form.AddField("referencia", purchase.GetTemporalPaymentReference());
        form.AddField("receipt", purchase.GetTransactionReceipt());
        form.AddField("transaction_id", purchase.GetTransactionIdentifier());
        form.AddField("purchase_data", purchase.GetRawPurchaseData());
        form.AddField("restored", purchase.IsRestored() ? 1 : 0);
        Services.instance.GetService("InAPPPurchases", "validatePayment", form, (JSONNode response) => {
            // Cleared before the status check, so both an accepted and a refused reply free the
            // next purchase.
            paying = false;
            if (!Services.IsCorrectStatus(response["status"].AsInt)) {
                FailPurchase("Payment not validated");
                return;
            }
            // Removed only on success; after a refusal the entry stays for RestorePurchase.
            PlayerPrefs.DeleteKey(PREF_PENDING);
            User.SetAsPayer();
            PRINOTRAProduct product = purchase.GetProduct();
            AnalyticsPRINOTRA.product_buyed(purchase.GetTransactionIdentifier(), StoreID(product), product.Price, 1, product.GetCurrencyCode(), product.GetTypeProduct());
            if (callback != null) {
                callback(product, response);
            }
        });
    }

    void FailPurchase(string error) {
        paying = false;
        FabricReporting.ReportarError("Payments", error);
        // The user sees only this generic message; the specific error goes to the report above.
        UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
    }

    /// <summary>
    /// Sends again a purchase the store charged and the server did not validate.
    /// </summary>
    public void RestorePurchase() {
        string pending = PlayerPrefs.GetString(PREF_PENDING);
        if (paying || string.IsNullOrEmpty(pending)) {
            return;
        }
        string[] parts = pending.Split('\n');
        // Needs the product list from LoadProducts; with an id not in it, nothing is sent and the
        // entry stays saved.
        PRINOTRAProduct product = GetProductByID(int.Parse(parts[3]));
        if (product == null) {
            return;
        }
        paying = true;
        // No callback for a restore, but a validated reply still clears the entry, marks the user
        // as a payer and records the analytics event.
        Validate(new PRINOTRATransactionRestored(parts[0], parts[1], parts[2], product, parts[4]), null);
    }
    #endregion
}
