/*
 * Holds one store product. The id, pack count and product type are parsed from a JSON node when it
 * is built, and the platform billing product and localized price are attached later through
 * setters. The currency code and localized price getters return an empty string until those have
 * been set.
 */
using SimpleJSON;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class PRINOTRAProduct {

    int id;
    BillingProduct billingProduct;
    Payments.TypeProduct typeProduct;
    string localizedPrice;
    /// <summary>
    /// Not set by the constructor, so it stays 0 until Price is assigned.
    /// </summary>
    float price;
    int packs;


    /// <summary>
    /// "id" and "packs" are read as strings and parsed with int.Parse, so a value that isn't an
    /// integer string throws. "tipo" is cast to Payments.TypeProduct with no range check.
    /// </summary>
    public PRINOTRAProduct(JSONNode data) {
        this.id = int.Parse((string)data ["id"]);
        this.packs = int.Parse((string)data ["packs"]);
        this.typeProduct = (Payments.TypeProduct)int.Parse(data ["tipo"].Value);
    }

    public void SetBillingProduct(BillingProduct newBillingProduct){
        billingProduct = newBillingProduct;
    }

    public BillingProduct GetBillingProduct(){
        return billingProduct;
    }

    public string GetCurrencyCode(){
        if (billingProduct == null || billingProduct.CurrencyCode == null) {
            return string.Empty;
        }
        return billingProduct.CurrencyCode;
    }

    public Payments.TypeProduct GetTypeProduct(){
        return typeProduct;
    }

    public void SetLocalizedPrice(string price){
        localizedPrice = price;
    }

    public string GetLocalizedPrice(){
        if (localizedPrice == null) {
            return string.Empty;
        }
        return localizedPrice;
    }

    public float Price{
        get{ 
            return price;
        }
        set{ 
            price = value;
        }
    }

    public int GetID(){
        return id;
    }

    public int GetPacks(){
        return packs;
    }
}
