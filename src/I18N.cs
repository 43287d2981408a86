/*
 * Sets the sibling Text component's text once in Awake from I18NDictionary, looking up key or,
 * when key is empty, the GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class I18N : MonoBehaviour {
    public string key;

    void Awake() {
        string text;

        if (string.IsNullOrEmpty(key)) {
            text = I18NDictionary.Get(gameObject.name);
        } else {
            text = I18NDictionary.Get(key);
        }

        Text component = GetComponent<Text>();
        if (component == null) {
            Debug.LogError("Error " + gameObject.name + " have not got a component of text");
            return;
        }

        // Get returns null for a missing entry; the label then shows a lookup prefix plus the name
        // or key and logs an error, so missing translations stay visible on screen.
        if (text != null) {
            component.text = text;
        } else {
            if (string.IsNullOrEmpty(key)) {
                component.text = "TranslationName: " + gameObject.name;
                Debug.LogError("Can't obtain Name translation: " + gameObject.name);
            } else {
                component.text = "TranslationKey: " + key;
                Debug.LogError("Can't obtain Key translation: " + key);
            }
        }
    }
}
