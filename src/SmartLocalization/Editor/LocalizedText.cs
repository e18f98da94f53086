/*
 * Keeps a UI Text showing the value stored under localizedKey in the current language. Start
 * caches the Text, subscribes to OnChangeLanguage and applies the value once, so the label is
 * right before any language change happens. OnDestroy unsubscribes only while a manager still
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// This component localizes a text item
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;

        /// <summary>
        /// The key of the localized value
        /// </summary>
        public string localizedKey = "INSERT_KEY_HERE";

        void Start()
        {
            textObject = GetComponent<Text>();
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // HasInstance is checked before Instance is touched, because the manager may already
            // be gone during teardown.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
