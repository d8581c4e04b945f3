// Stand-in for the Steam client (SteamManager and Steamworks.SteamUtils), which can't be had here:
// no Steam runs, so it reports not initialized. Only a test's own call sets it running and sets
// its UI language.
public static class SteamManager
{
    public static bool Initialized { get; set; }
}

namespace Steamworks
{
    public static class SteamUtils
    {
        public static string UILanguage { get; set; } = "english";

        public static string GetSteamUILanguage()
        {
            return UILanguage;
        }
    }
}
