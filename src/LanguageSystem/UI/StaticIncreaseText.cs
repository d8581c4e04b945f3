/*
 * Scales a TextMeshPro label's font size by a set factor when the current language matches a
 * chosen language ID. The check runs once at start if a language is loaded, and again on every
 * language change.
 */
using Language;
using LanguageSystem;
using TMPro;
using UnityEngine;

namespace LanguageSystem.UI
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class StaticIncreaseText : MonoBehaviour
    {
        [SerializeField] private string languageId;
        [SerializeField] private float fontMultiplayer;
       private TextMeshProUGUI _textMeshProUGUI;
        private void Awake()
        {
            _textMeshProUGUI = GetComponent<TextMeshProUGUI>();
            if (LEManager.Instance != null && LEManager.Instance._currentLaungage.Load)
            {
                SetIncreasedText();
            }
            
            LEManager.OnLanguageChanged += SetIncreasedText;
        }

        private void OnDestroy()
        {
            LEManager.OnLanguageChanged -= SetIncreasedText;       
        }

        private void SetIncreasedText()
        {
            if (LEManager.Instance._currentLaungage.Id == languageId)
            {
                // Scales the current size rather than the authored one. So two matching updates
                // with a factor of 1.2 give 1.44 times the size, and switching to another language
                // leaves the size unchanged.
                _textMeshProUGUI.fontSize *= fontMultiplayer;


            }
        }
    }
}
