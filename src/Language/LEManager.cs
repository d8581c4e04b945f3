/*
 * Acts as the central localization service: a scene singleton that picks a language code from the
 * saved preference or the platform default, loads that language and answers text lookups through
 * static methods. Lookups fall back to English and then to the key itself. English is loaded
 * separately at initialization so that fallback lookups have a table even when another language is
 * current. Switching languages replaces the current language object and raises OnLanguageChanged
 * once loading succeeds, while a failed load retries English. The static lookups go through
 * Instance, so they need the singleton present in the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DialogueSystem.Runtime.Core.Providers;
using UnityEngine;


namespace Language
{
    public class LEManager : MonoBehaviourSingleton<LEManager>, IDialogueTextProvider
    {
        [SerializeField] public LaungageFiles laungageFiles;
        [SerializeField] private LaungageFiles launguageFiles;
        /// <summary>
        /// This is the folder scanned for language files, shared with the CSV exporter so that
        /// exported and loaded files use the same location.
        /// </summary>
        public static readonly string LOC_PATH = TranslationCSVExporter.LOC_PATH;
        public const string ChineseLangCode = "zh-CN";
        private const string SavedLangCode = "SavedLangCode";
        /// <summary>
        /// Holds the current language code. It starts as en-US and changes only when a language
        /// object is found for a requested code.
        /// </summary>
        internal string _locSet = keyLaungage;
        [NonSerialized] public Laungage _currentLaungage;
        private Laungage _engLaungage;
        private const string keyLaungage = "en-US";

        public List<string> AvailableLaungage()
        {
            return laungageFiles.AvailableLaungage();
        }
        
        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
           
            
            

            laungageFiles.MyInit();
            _engLaungage = laungageFiles.GetLaungageById(keyLaungage);
            // English is loaded with no callbacks, so its outcome raises no event; it serves only
            // as the fallback table for Get.
            _engLaungage?.LoadText(null,null);

            ForceCurrentLocSet(GetLanguageCode());


        }

        private string GetLanguageCode()
        {
            // A non-empty saved code wins; otherwise LanguageGetter asks Steam or the system
            // language.
            var currLanguage = PlayerPrefs.GetString(SavedLangCode);

            if (!string.IsNullOrEmpty(currLanguage))
                return currLanguage;

            return LanguageGetter.GetDefaultLanguage();
        }


        public static string Get(string key, bool noLogErrorForDevs = false)
        {
            // Trimming makes " Menu.Play " and "Menu.Play" resolve the same way; GetTextToFormat
            // and GetFormat do not trim.
            key = key.Trim();

            string value;
            if (GetLocString(key, out value)) return value;

            // The English fallback applies only when the current language is not en-US. For
            // example, if pl-PL lacks "Menu.Play", the English value is returned when it is
            // non-empty, and otherwise the key. An empty translation stored in the current
            // language is returned as "", because GetLocString reported success.
            if (Instance._locSet != keyLaungage)
            {
                Instance._engLaungage.TryGetValue(key, out value);
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }
          
            return key;
        }
        
        public static String[] GetAllKeys()
        {
            // Gives null when the current language is not loaded.
            if (Instance._currentLaungage.TryGetKeys(out string[] keys))
            {
                return keys;
            }

            return null;
        }

        /// <summary>
        /// return iso codes
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllLanguageCodes()
        {
            List<string> result = new List<string>();
            // Every file in the folder counts, whatever its extension, whereas LaungageFiles takes
            // only *.csv. For example, "pl-PL.csv" gives "pl-PL".
            foreach (var file in Directory.GetFiles(LOC_PATH))
            {
                result.Add(Path.GetFileNameWithoutExtension(file));
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string, not the key, when the language is not loaded, the key is
        /// empty or the loaded language lacks the key.
        /// </summary>
        public static string GetTextToFormat(string key)
        {
            string text;
            GetLocString(key, out text);
            return text ?? string.Empty;
        }

        public static string GetFormat(string key, params object[] values)
        {
            string result;
            // On a miss, result is "" when the key is empty or the language is not loaded. It is
            // null when a loaded language lacks the key, since Dictionary.TryGetValue sets the
            // default.
            if (GetLocString(key, out result))
            {
                try
                {
                    return string.Format(result, values);
                }
                catch (Exception e)
                {
                    Debug.LogFormat("Invalid numbers of params, was passed to string.Format - Key {0}", key);
                    Debug.LogError(e);
                }
            }

            // This is reached on a miss or after a format exception; after an exception the
            // unformatted template is returned.
            return result;
        }

        private static bool GetLocString(string key, out string result)
        {
            result = string.Empty;
            if (string.IsNullOrEmpty(key)) return false;

        

            // A loaded language answers directly. Otherwise the error logged tells a failed load
            // apart from one still in progress, which can happen with file-based languages that
            // load asynchronously.
            if (Instance._currentLaungage.Load)
            {
                return Instance._currentLaungage.TryGetValue(key, out result);
            }
               
            if (Instance._currentLaungage.LoadingFail)
                Debug.LogError("no translation load translation fail");
            else
                Debug.LogError("no translation load translation not Load yet");
            return false;

        }

        public static event LangChangeAction OnLanguageChanged;

        private void LanguageChanged()
        {
            // Runs only as the success callback of a language load, so handlers see a loaded
            // language.
            if (OnLanguageChanged != null)
                OnLanguageChanged();
        }

        /// <summary>
        /// Called when the chosen language fails to load. It switches the current language to en-US
        /// and loads it with OnFail2 as the failure handler, so there is at most one retry.
        /// </summary>
        private void OnFail()
        {
            Debug.LogError("OnFail try load keyLaungage=en-US");
            var lang = laungageFiles.GetLaungageById(keyLaungage);
            
            if (lang != null)
            {
                _locSet = keyLaungage;
                _currentLaungage = lang;
                _currentLaungage.LoadText(LanguageChanged,OnFail2);
            }
            else
            {
                OnFail2();
            }
            
       
                
            
        }

        private void OnFail2()
        {
            
            Debug.LogError("OnFail2");
            
        }

        /// <summary>
        /// Can return false when no translations were loaded but still some localized text is requested.
        /// </summary>
        public bool CurrentLaungageLoad => _currentLaungage.Load;

        public bool CurrentLaungageFail => _currentLaungage.LoadingFail;

        public string CurrentLocSet => _locSet;

        public void ForceCurrentLocSet(string _newlocSet, bool save = false)
        {
            // An unknown code falls back to en-US; for example, "xx-XX" logs an error and loads
            // English instead.
            var lang = laungageFiles.GetLaungageById(_newlocSet);
            
            if (lang == null)
            {
                Debug.LogError("Laungage not exsits using keyLaungage=en-US");
                lang = laungageFiles.GetLaungageById(keyLaungage);
                _newlocSet = keyLaungage;
            }


            if (lang != null)
            {
                // _locSet and the saved preference are updated as soon as loading starts. For a
                // file-based language the load finishes later, and OnFail may then switch to
                // en-US.
                _locSet = _newlocSet;
                _currentLaungage = lang;
                _currentLaungage.LoadText(LanguageChanged,OnFail);
                if (save)
                {
                    PlayerPrefs.SetString(SavedLangCode, _locSet);
                }
            }


        }

        public static string GetSysLang()
        {
            // Matches the name of Unity's SystemLanguage value against each culture's English
            // name; for example, German matches the culture "German" and gives "de".
            // Serbo-Croatian and both Chinese variants get fixed codes first, and unmatched names
            // give "en".
            SystemLanguage currentLanguage = Application.systemLanguage;

            if (currentLanguage == SystemLanguage.SerboCroatian)
                return "sh";

            if (currentLanguage == SystemLanguage.ChineseSimplified || currentLanguage == SystemLanguage.ChineseTraditional)
                return "zh";
            
            var informationEntryList = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(x => x.EnglishName.Equals(currentLanguage.ToString()));
            if (informationEntryList != null && informationEntryList.Count() > 0)
            {
                return informationEntryList.First().TwoLetterISOLanguageName;
            }
            
            Debug.Log("DEFAULT");
           
            return "en";
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clears every subscriber of the static event, not only those added while this
            // instance lived. Components subscribed earlier are therefore not notified by a later
            // manager unless they subscribe again.
            OnLanguageChanged = null;
        }

        string IDialogueTextProvider.Get(string id)
        {
            // Lets the dialogue system read text through the same lookup and fallbacks as Get.
            return Get(id);
        }

        public delegate void LangChangeAction();
    }
}
