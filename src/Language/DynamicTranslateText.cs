/*
 * Shows a translated format string in a TextMeshPro label. It fills the placeholders with
 * arguments from the caller and rebuilds the text whenever the language manager raises its
 * language-changed event.
 */
using Language;
using TMPro;
using UnityEngine;

namespace Language
{
    public class DynamicTranslateText : MonoBehaviour
    {
        [SerializeField] public TextMeshProUGUI translateText;

        [SerializeField]
        public string key;

        string textToFormat;
        object[] parametrsObjects;
       
        
        void Awake()
        {
            textToFormat = LEManager.GetTextToFormat(key);
            LEManager.OnLanguageChanged += LEManager_OnLanguageChanged;
        }
        
        public void SetParametrsString(params object[] objects)
        {
            parametrsObjects = objects;
            translateText.text = string.Format(textToFormat, parametrsObjects);
        }

        private void LEManager_OnLanguageChanged()
        {
            textToFormat = LEManager.GetTextToFormat(key);
            // Until arguments have been supplied, the raw template is shown with its placeholders.
            // After that, the last arguments are applied again to the new language's template.
            translateText.text = parametrsObjects == null ? textToFormat : string.Format(textToFormat, parametrsObjects);
        }
        
        private void OnDestroy()
        {
            LEManager.OnLanguageChanged -= LEManager_OnLanguageChanged;
        }
    }
}
