/*
 * Tests the I18NDictionary text lookup and the I18N label component: English loading, a null
 * result for an unknown key, falling back to English when a language has no file, and what a label
 * shows with and without a valid key.
 */
using UnityEngine;
using Xunit;

namespace Tests {

    public class I18NTests : EngineTest {

        [Fact]
        public void LoadsEnglishAndReturnsNullForAMissingKey() {
            I18NDictionary.InitXML();

            Assert.Equal("Victory!", I18NDictionary.Get("game_victory"));
            Assert.Equal("English", PlayerPrefs.GetString("Language"));
            // An unknown key gives null, not the key itself.
            Assert.Null(I18NDictionary.Get("no_such_key"));
        }

        [Fact]
        public void ALanguageWithoutAFileFallsBackToEnglish() {
            // German has no file, so English texts are loaded.
            PlayerPrefs.SetString("Language", "German");

            I18NDictionary.InitXML();

            Assert.Equal("Defeat", I18NDictionary.Get("game_defeat"));
        }

        [Fact]
        public void AnI18NLabelShowsItsKeyOrNamesTheMissingOne() {
            I18NDictionary.InitXML();
            Host.Scene("Labels", () => {
                // No key is set on this label, yet it is expected to show "No, thanks".
                Host.Add<UnityEngine.UI.Text>("noThanks").gameObject.AddComponent<I18N>();
                I18N keyed = Host.Add<UnityEngine.UI.Text>("other").gameObject.AddComponent<I18N>();
                keyed.key = "missing_key";
            });

            Host.Start("Labels");

            Assert.Equal("No, thanks", GameObject.Find("noThanks").GetComponent<UnityEngine.UI.Text>().text);
            // A key that is missing is shown with the prefix "TranslationKey: ".
            Assert.Equal("TranslationKey: missing_key", GameObject.Find("other").GetComponent<UnityEngine.UI.Text>().text);
        }
    }
}
