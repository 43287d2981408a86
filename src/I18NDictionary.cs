using System.Collections.Generic;
using System.Xml;
using SimpleJSON;
using UnityEngine;

public static class I18NDictionary {
    private static Dictionary<string, string> dicTranslator;

    // ================================================================================================================================================
    //                                                                      Public methods
    // ================================================================================================================================================

    #region Patch XML/JSON load
    //Visualizamos el lenguaje del sistema y le mandamos al método LoadDictionary.
    static string GetSysLanguaje() {
        if (PlayerPrefs.GetString("Language") == string.Empty) {
            PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
            return Application.systemLanguage.ToString();
        }

        return PlayerPrefs.GetString("Language");
    }

    /// <summary>
    /// Only direct children of the root element are read; each element name is a key and its inner
    /// text the value.
    /// </summary>
    static void FillDictionary(XmlDocument doc, Dictionary<string, string> dicToFill) {
        foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
            // Keys already present are skipped, so the first loaded file wins; that lets the
            // default-language pass fill only the gaps.
            if (node is XmlComment || dicToFill.ContainsKey(node.Name)) {
                continue;
            }
            dicToFill.Add(node.Name, node.InnerText);
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already present, unlike the XML version, so this must
    /// not run over a dictionary that already holds those keys.
    /// </summary>
    static void FillDictionary(JSONNode texts, Dictionary<string, string> dicToFill) {
        foreach (string key in texts.Keys) {
            dicToFill.Add(key, (string)texts[key]);
        }
    }

    /// <summary>
    /// Carga el diccionario con las palabras del lenguaje del sistema.
    /// </summary>
    /// <param name="language">Lenguaje.</param>
    static void LoadDictionary(string language) {
        // The resource name is the SystemLanguage name as text, for example
        // "XMLTranslations/Spanish"; a missing file leaves the dictionary unchanged and does not
        // fail.
        TextAsset textsAsset = (TextAsset)Resources.Load("XMLTranslations/" + language);
        if (textsAsset == null) {
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, external entities and DTDs are not fetched while parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(textsAsset.text);

        FillDictionary(xmlDoc, dicTranslator);
    }
    #endregion

    /// <summary>
    /// Inicializa el Dictionary.
    /// </summary>
    public static void InitXML() {
        // The saved or system language is loaded first and English after it, so English only
        // supplies keys the chosen language lacks.
        dicTranslator = new Dictionary<string, string>();
        LoadDictionary(GetSysLanguaje());
        // Skips the second load when the chosen language is already English, since every key would
        // be skipped anyway.
        if (GetSysLanguaje() == DEFAULT_LANGUAGE) {
            return;
        }
        LoadDictionary(DEFAULT_LANGUAGE);
    }

    /// <summary>
    /// Devolvemos la palabra traducida del key correspondiente.
    /// </summary>
    /// <returns>Traducción.</returns>
    /// <param name="key">Key.</param>
    public static string Get(string key) {
        // Returns null for an unknown key instead of throwing; callers must check for null.
        if (dicTranslator.ContainsKey(key))
            return dicTranslator[key];
        else
            return null;
    }

    /// <summary>
    /// Gets the I 18 n language.
    /// </summary>
    /// <returns>The I 18 n language.</returns>
    public static string GetISOLanguage() {
        // Works from the device language only, ignoring the saved "Language" preference, and
        // returns the code in lower case, for example "es" for Spanish.
        string Idioma = "EN"; //By default
        //Si es uno de los que tenemos los traducimos y asignamos.

        if (Application.systemLanguage == SystemLanguage.Afrikaans) { //AF – Afrikaans/AFRIKAANS
            Idioma = "AF";
        } else if (Application.systemLanguage == SystemLanguage.Arabic) { //AR – Árabe / ALE / ARABIAN /ARABISH /HIJAZI NEJDI / SAUDI ARABIA
            Idioma = "AR";
        } else if (Application.systemLanguage == SystemLanguage.Basque) { //EU – Basca / EUSKARA / BASQUE
            Idioma = "EU";
        } else if (Application.systemLanguage == SystemLanguage.Belarusian) { //BY– Bielorrusa/ BYELORUSSIAN / BELARUSKIAN
            Idioma = "BY";
        } else if (Application.systemLanguage == SystemLanguage.Bulgarian) { //BG - Búlgara / BALGARSKI / BULGARIAN
            Idioma = "BG";
        } else if (Application.systemLanguage == SystemLanguage.Catalan) { //CA - Catalana / CATALA / CATALAN
            Idioma = "CA";
        } else if (Application.systemLanguage == SystemLanguage.Chinese) { //ZH – China / ZHONGWEN / MANDARIN /CHINESE
            Idioma = "ZH";
        } else if (Application.systemLanguage == SystemLanguage.Czech) { //CS - Checa / CESKY / CZECH
            Idioma = "CS";
        } else if (Application.systemLanguage == SystemLanguage.Danish) { //DA – Danesa / DANSK / DANISH / DENMARK
            Idioma = "DA";
        } else if (Application.systemLanguage == SystemLanguage.Dutch) { //NL – Nederlands / NEDERLANDS / DUTCH PLATT / FLEMISH / AFRIKAANS
            Idioma = "NL";
        } else if (Application.systemLanguage == SystemLanguage.English) { //EN – English
            Idioma = "EN";
        } else if (Application.systemLanguage == SystemLanguage.Estonian) { //ET – Estonia /EESTI / ESTONIAN
            Idioma = "ET";
        } else if (Application.systemLanguage == SystemLanguage.Faroese) { //FO - Faroés / FØROYSKT / FAROESE
            Idioma = "FO";
        } else if (Application.systemLanguage == SystemLanguage.Finnish) { // FI - Finlandés / SUOMI / SUOMALAINEN / FINNISH
            Idioma = "FI";
        } else if (Application.systemLanguage == SystemLanguage.French) { //FR - Francesa / FRANÇAIS / FRANCE
            Idioma = "FR";
        } else if (Application.systemLanguage == SystemLanguage.German) { //DE – Alemana / DEUTSCH / GERMAN / GERMANY
            Idioma = "DE";
        } else if (Application.systemLanguage == SystemLanguage.Greek) { //EL - Griego / ELLENIKA / ELLINIKA /GREEK / GREECE / HELLAS / HELLENIC
            Idioma = "EL";
        } else if (Application.systemLanguage == SystemLanguage.Hebrew) { //IW - Hebrea (Moderna) / IVRIT / HEBREW
            Idioma = "IW";
        } else if (Application.systemLanguage == SystemLanguage.Hungarian) { //HU - Húngara / MAGYAR / HUNGARIAN
            Idioma = "HU";
        } else if (Application.systemLanguage == SystemLanguage.Icelandic) { // IS - Islandesa / ISLENSKA / ICELANDIC
            Idioma = "IS";
        } else if (Application.systemLanguage == SystemLanguage.Indonesian) { //IN - Indonesa / BAHASA INDONESIA / INDONESIAN / BAHASA
            Idioma = "IN";
        } else if (Application.systemLanguage == SystemLanguage.Italian) { //IT - Italiana / ITALIANA / ITALIAN / ITALY
            Idioma = "IT";
        } else if (Application.systemLanguage == SystemLanguage.Japanese) { //JA – Japonesa / NIHONGO / JAPANESE / JAPAN
            Idioma = "JA";
        } else if (Application.systemLanguage == SystemLanguage.Korean) { //KO – Coreana / HANGUKMAL / HANGUGO / KOREAN /KOREA
            Idioma = "KO";
        } else if (Application.systemLanguage == SystemLanguage.Latvian) { //LV - Letona / LETTISH / LATVIAN
            Idioma = "LV";
        } else if (Application.systemLanguage == SystemLanguage.Lithuanian) { //LT - Lituana / LIETUVIU / LITHUANIAN
            Idioma = "LT";
        } else if (Application.systemLanguage == SystemLanguage.Norwegian) { //NO - Noruega / NORSK / NORWEGIAN
            Idioma = "NO";
        } else if (Application.systemLanguage == SystemLanguage.Polish) { //PL - Polaca / POLSKA / POLISH
            Idioma = "PL";
        } else if (Application.systemLanguage == SystemLanguage.Portuguese) { //PT - Portuguesa / PORTUGUÉS / PORTUGUESE / PORTUGAL
            Idioma = "PT";
        } else if (Application.systemLanguage == SystemLanguage.Romanian) { //RO – Rumano (Moldova) / ROMANA / MOLDOVAN
            Idioma = "RO";
        } else if (Application.systemLanguage == SystemLanguage.Russian) { //RU - Rusa / RUSSKIY / RUSSIAN
            Idioma = "RU";
        } else if (Application.systemLanguage == SystemLanguage.SerboCroatian) { //SH – Serbocroata / SRPSKOHRVATSKI
            Idioma = "SH";
        } else if (Application.systemLanguage == SystemLanguage.Slovak) { //SK – Eslovaca / SLOVENCINA / SLOVAK
            Idioma = "SK";
        } else if (Application.systemLanguage == SystemLanguage.Slovenian) { //SL - Eslovena / SLOVENŠCINA / SLOVENE
            Idioma = "SL";
        } else if (Application.systemLanguage == SystemLanguage.Spanish) { //ES - Española / ESPAÑOL/ SPANISH / SPAIN
            Idioma = "ES";
        } else if (Application.systemLanguage == SystemLanguage.Swedish) { //SV – Sueca / SVENSKA / SVENSK / SWEDISH / SWEDEN
            Idioma = "SV";
        } else if (Application.systemLanguage == SystemLanguage.Thai) { //TH – Tailandesa / THAI / THAILAND / SIAMESE
            Idioma = "TH";
        } else if (Application.systemLanguage == SystemLanguage.Turkish) { //TR – Turca / TÜRKÇE / TURKISH / TURKEY
            Idioma = "TR";
        } else if (Application.systemLanguage == SystemLanguage.Ukrainian) { //UK – Ucrania / UKRAINSKA / UKRAINE
            Idioma = "UK";
        } else if (Application.systemLanguage == SystemLanguage.Unknown) { //EN – Inglese
            Idioma = "EN";
        } else if (Application.systemLanguage == SystemLanguage.Vietnamese) { //VI - Vietnamita / TIENG VIET / VIETNAMESE / VIETNAM
            Idioma = "VI";
        }

        return Idioma.ToLower();
    }

    // ================================================================================================================================================
    //                                                                       Private attributes
    // ================================================================================================================================================

    /// <summary>
    /// Valor por defecto
    /// </summary>
    static string DEFAULT_LANGUAGE = "English";
}
