/*
 * Holds the plugin's name, its BepInEx and Harmony identifier, and its version.
 */
namespace HoldAttack
{
    internal static class PluginInfo
    {
        public const string PLUGIN_NAME = "Hold Attack";
        public const string PLUGIN_ID = "Melrorix.HoldAttack";
        public const string PLUGIN_VERSION = "0.4.0";
    }
}
