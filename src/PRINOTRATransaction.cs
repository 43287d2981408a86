/*
 * Wraps one purchase for later processing: its receipt data, the game product and a temporal
 * payment reference string. The base class reads raw purchase data, receipt, identifier and
 * restored state from a plugin BillingTransaction. The restored subclass returns values passed
 * into its constructor instead, so it needs no plugin transaction and always reports itself as
 * restored. Callers can treat both alike through the base type's virtual methods.
 */
using SimpleJSON;
using VoxelBusters.NativePlugins;

public class PRINOTRATransaction {
    BillingTransaction transaction;
    protected PRINOTRAProduct product;
    protected string temporalPaymentReference;

    /// <summary>
    /// Lets the subclass build an instance without a plugin transaction; the base field stays null,
    /// and each base member that reads it is overridden below.
    /// </summary>
    protected PRINOTRATransaction() { }

    public PRINOTRATransaction(BillingTransaction transaction, PRINOTRAProduct product, string temporalPaymentReference) {
        this.transaction = transaction;
        this.product = product;
        this.temporalPaymentReference = temporalPaymentReference;
    }

    /// <summary>
    /// Swaps only the plugin transaction; the product and the payment reference stay as they were.
    /// </summary>
    public void SetPluginTransaction(BillingTransaction newTransaction){
        transaction = newTransaction;
    }

    public virtual string GetRawPurchaseData() {
        return transaction.RawPurchaseData;
    }

    public virtual string GetTransactionReceipt() {
        return transaction.TransactionReceipt;
    }

    public virtual string GetTransactionIdentifier() {
        return transaction.TransactionIdentifier;
    }

    public PRINOTRAProduct GetProduct() {
        return product;
    }

    public string GetTemporalPaymentReference() {
        return temporalPaymentReference;
    }

    /// <summary>
    /// False for any plugin state other than RESTORED, including a completed purchase.
    /// </summary>
    public virtual bool IsRestored(){
        return transaction.TransactionState == eBillingTransactionState.RESTORED;
    }
}

public class PRINOTRATransactionRestored : PRINOTRATransaction{

    string rawData;
    string receipt;
    string price;
    string transactionID;
    string bundle;

    /// <summary>
    /// Product and reference are assigned straight to the inherited protected fields, because the
    /// parameterless base constructor sets nothing.
    /// </summary>
    public PRINOTRATransactionRestored(string rawData,
        string receipt,
        string transactionID,
        PRINOTRAProduct product,
        string temporalPaymentReference) 
    {
        this.rawData = rawData;
        this.receipt = receipt;
        this.transactionID = transactionID;
        this.temporalPaymentReference = temporalPaymentReference;
        this.product = product;
    }

    public override string GetRawPurchaseData() {
        return rawData;
    }

    public override string GetTransactionReceipt() {
        return receipt;
    }

    public override string GetTransactionIdentifier() {
        return transactionID;
    }

    public override bool IsRestored(){
        return true;
    }
}
