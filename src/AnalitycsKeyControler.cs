/*
 * Sets the Google Analytics configuration for the running franchise when the scene starts, then
 * starts tracking. Start reads the current franchise from Services and copies that franchise's
 * tracking code, product name and bundle identifier onto the GoogleAnalyticsV4 component on the
 * same GameObject. Only after that does it initialize the tracker and start a session. Each
 * franchise uses one tracking code for Android, iOS and other platforms alike. A franchise with no
 * matching case gets placeholder values and an error report instead.
 */
using UnityEngine;

/// <summary>
/// Analitycs key controler.
/// Este script controla las keys de analytics dependiendo de la franquicia, puesto que cada franquicia tiene su propio analytics-
/// </summary>
public class AnalitycsKeyControler : MonoBehaviour {

    /// <summary>
    /// Fetched in Start from this GameObject. If no GoogleAnalyticsV4 component is attached,
    /// GetComponent returns null and the first assignment in the switch throws, so initialization
    /// never runs.
    /// </summary>
    private GoogleAnalyticsV4 GAV4instance;

    /// <summary>
    /// Each franchise has three inspector fields: tracking code, product name and bundle
    /// identifier. Start copies them once, so this script does not pass later changes on to the
    /// component.
    /// </summary>
    [Header("Borussia")]
    public string borussiaTrackingCode;
    public string borussiaProductName;
    public string borussiaBundleIdentifier;

    [Header("Oporto")]
    public string oportoTrackingCode;
    public string oportoProductName;
    public string oportoBundleIdentifier;

    [Header("PSG")]
    public string psgTrackingCode;
    public string psgProductName;
    public string psgBundleIdentifier;

    [Header("Schalke 04")]
    public string schalkeTrackingCode;
    public string schalkeProductName;
    public string schalkeBundleIdentifier;

    [Header("Atletico de Madrid")]
    public string atmTrackingCode;
    public string atmProductName;
    public string atmBundleIdentifier;

    [Header("Chelsea")]
    public string cheTrackingCode;
    public string cheProductName;
    public string cheBundleIdentifier;

    [Header("NAPOLES")]
    public string NapoliTrackingCode;
    public string NapoliProductName;
    public string NapoliBundleIdentifier;

    [Header("BARCELONA")]
    public string BarsaTrackingCode;
    public string BarsaProductName;
    public string BarsaBundleIdentifier;

    [Header("SL BENFICA")]
    public string BenficaTrackingCode;
    public string BenficaProductName;
    public string BenficaBundleIdentifier;


    // Use this for initialization
    void Start () {
        //Comprueba el nombre de franquicia
        //Setea según corresponda el ProductName y el BundleIdentifier
        GAV4instance = this.GetComponent<GoogleAnalyticsV4>();

        // The franchise must already be set on Services by the time Start runs. A Franchises value
        // without a case here, such as a newly added member, drops to the default branch.
        switch (Services.instance.currentFranchise) {
            case Franchises.Borussia:
                // One tracking code fills all three platform slots, so data from any device goes
                // to the same franchise property.
                GAV4instance.androidTrackingCode = borussiaTrackingCode;
                GAV4instance.IOSTrackingCode = borussiaTrackingCode;
                GAV4instance.otherTrackingCode = borussiaTrackingCode;
                // Product name and bundle identifier are copied together with the code, so the
                // tracker reports the franchise's app identity rather than whatever the component
                // held before.
                GAV4instance.productName = borussiaProductName;
                GAV4instance.bundleIdentifier = borussiaBundleIdentifier;
                break;

            case Franchises.Oporto:
                GAV4instance.androidTrackingCode = oportoTrackingCode;
                GAV4instance.IOSTrackingCode = oportoTrackingCode;
                GAV4instance.otherTrackingCode = oportoTrackingCode;
                GAV4instance.productName = oportoProductName;
                GAV4instance.bundleIdentifier = oportoBundleIdentifier;
                
                break;

            case Franchises.Psg:
                GAV4instance.androidTrackingCode = psgTrackingCode;
                GAV4instance.IOSTrackingCode = psgTrackingCode;
                GAV4instance.otherTrackingCode = psgTrackingCode;
                GAV4instance.productName = psgProductName;
                GAV4instance.bundleIdentifier = psgBundleIdentifier;

                break;

            case Franchises.Schalke04:
                GAV4instance.androidTrackingCode = schalkeTrackingCode;
                GAV4instance.IOSTrackingCode = schalkeTrackingCode;
                GAV4instance.otherTrackingCode = schalkeTrackingCode;
                GAV4instance.productName = schalkeProductName;
                GAV4instance.bundleIdentifier = schalkeBundleIdentifier;

                break;

            case Franchises.AtleticoDeMadrid:
                GAV4instance.androidTrackingCode = atmTrackingCode;
                GAV4instance.IOSTrackingCode = atmTrackingCode;
                GAV4instance.otherTrackingCode = atmTrackingCode;
                GAV4instance.productName = atmProductName;
                GAV4instance.bundleIdentifier = atmBundleIdentifier;

                break;

            case Franchises.Chelsea:
                GAV4instance.androidTrackingCode = cheTrackingCode;
                GAV4instance.IOSTrackingCode = cheTrackingCode;
                GAV4instance.otherTrackingCode = cheTrackingCode;
                GAV4instance.productName = cheProductName;
                GAV4instance.bundleIdentifier = cheBundleIdentifier;
                break;

            case Franchises.Napoles:
                GAV4instance.androidTrackingCode = NapoliTrackingCode;
                GAV4instance.IOSTrackingCode = NapoliTrackingCode;
                GAV4instance.otherTrackingCode = NapoliTrackingCode;
                GAV4instance.productName = NapoliProductName;
                GAV4instance.bundleIdentifier = NapoliBundleIdentifier;
                break;

            case Franchises.Barcelona:
                GAV4instance.androidTrackingCode = BarsaTrackingCode;
                GAV4instance.IOSTrackingCode = BarsaTrackingCode;
                GAV4instance.otherTrackingCode = BarsaTrackingCode;
                GAV4instance.productName = BarsaProductName;
                GAV4instance.bundleIdentifier = BarsaBundleIdentifier;
                break;

            case Franchises.Benfica:
                GAV4instance.androidTrackingCode = BenficaTrackingCode;
                GAV4instance.IOSTrackingCode = BenficaTrackingCode;
                GAV4instance.otherTrackingCode = BenficaTrackingCode;
                GAV4instance.productName = BenficaProductName;
                GAV4instance.bundleIdentifier = BenficaBundleIdentifier;
                break;

            // Used for any franchise not listed above. The component still gets non-empty values,
            // and execution goes on to initialization below with these placeholders, since no
            // branch returns early.
            default:
                GAV4instance.androidTrackingCode = "ERROR";
                GAV4instance.IOSTrackingCode = "ERROR";
                GAV4instance.otherTrackingCode = "ERROR";
                GAV4instance.productName = "Sin Nombre";
                GAV4instance.bundleIdentifier = "ERROR";
                // Reports the missing franchise through FabricReporting so the fallback is visible
                // outside the device. Play continues and is not stopped.
                FabricReporting.ReportarError("ANALYTICS ERROR", "SIN FRANQUICIA");

                break;
        }

        //Setea la instancia y comienza la sesion
        GoogleAnalyticsV4.instance.InitializeTracker();
        // InitializeTracker is called first and StartSession second, and both run only after the
        // switch has written the component fields. They are called on GoogleAnalyticsV4.instance
        // rather than on GAV4instance, so they pick up these values only when that singleton is
        // this same component.
        GoogleAnalyticsV4.instance.StartSession();
    }
}
