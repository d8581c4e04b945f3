/*
 * Provides static shortcuts for common UI strings. Each property does a fresh LEManager.Get lookup
 * on every read, so the text follows the current language and a missing key comes back as the key
 * itself.
 */
using UnityEngine;

public static class TranslationHelper
{
    public const string X = "{x}";
    public const string Y = "{y}";
    public const string NotAvailableInVSKey = "Not_Avaiable_VS";
    public const string NotAvailableInDemoKey = "Not_Available_DEMO";
    public const string NotAvailableInPrologueKey = "Not_Available_PROLOGUE";

    public static string GetTranslation(string key)
    {
        return Language.LEManager.Get(key);
    }

    public static string OkMsgText { get { return GetTranslation("Code.popup_ok"); } }
    public static string YesMsgText { get { return GetTranslation("Code.popup_yes"); } }
    public static string NoMsgText { get { return GetTranslation("Code.popup_no"); } }
    public static string ConfirmMsgText { get { return GetTranslation("Code.popup_confirm"); } }
    public static string CancelMsgText { get { return GetTranslation("Code.popup_cancel"); } }

    /// <summary>
    /// These full keys end with the same text as the *Key constants above; for example,
    /// "Simple_Tooltip_Desc_Not_Available_DEMO" ends with "Not_Available_DEMO".
    /// </summary>
    public static string NotAvailableInVS { get { return GetTranslation("Simple_Tooltip_Desc_Not_Avaiable_VS"); } }
    public static string NotAvailableInDemo { get { return GetTranslation("Simple_Tooltip_Desc_Not_Available_DEMO"); } }
    public static string NotAvailableInPrologue { get { return GetTranslation("Simple_Tooltip_Desc_Not_Available_PROLOGUE"); } }
    public static string ErrorText { get { return GetTranslation("StaticTranslate.Error"); } }
}
