/*
 * Puts the translation of a fixed key into a TextMeshPro label. This happens at once if the
 * manager's current language is already loaded, and again on every language change.
 */
using Language;
using TMPro;
using UnityEngine;

namespace Language
{
    public class StaticTranslateText : MonoBehaviour
    {
        [SerializeField] private string key;
        [SerializeField] private TextMeshProUGUI textMeshProUGUI;
        
        private void Awake()
        {
            if (LEManager.Instance != null && LEManager.Instance._currentLaungage.Load)
            {
                SetTranslateText();
            }

            LEManager.OnLanguageChanged += SetTranslateText;
        }

        private void OnDestroy()
        {
            LEManager.OnLanguageChanged -= SetTranslateText;
        }

        private void SetTranslateText()
        {
            string translation = LEManager.Get(key);
            // Get returns the key on a miss, but it returns an empty string when the stored
            // translation is empty; in that case the key is shown.
            textMeshProUGUI.text = string.IsNullOrEmpty(translation) ? key : translation;
        }
        
        
        private void Reset()
        {
            if (textMeshProUGUI == null)
            {
                var textComponent = gameObject.GetComponent<TextMeshProUGUI>();
                textMeshProUGUI = textComponent == null ? gameObject.AddComponent<TextMeshProUGUI>() : textComponent;
            }
            // An editor reset derives the key from the label's current text, so the text "Play"
            // gives "StaticTranslate.Play". It adds a TextMeshPro component first if none exists.
            key = "StaticTranslate." + textMeshProUGUI.text;
        }
       
    }
}
