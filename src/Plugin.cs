/*
 * Makes Valheim repeat an attack while the attack input is held, or continuously when toggled on.
 * Awake binds the config entries and lets Harmony apply the two nested patches. The Update prefix
 * reads the toggle keys for the local player and flips the static IsActive and KeepAttacking
 * flags. The SetControls prefix reads those flags, picks a delay from the equipped weapon's prefab
 * name and counts its calls in a static counter. When the counter passes the delay, it overwrites
 * the attack argument and starts counting again.
 */
using System;
using UnityEngine;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;

namespace HoldAttack
{
    /// <summary>
    /// BepInProcess limits loading to the game client and dedicated server executables.
    /// </summary>
    [BepInPlugin(PluginInfo.PLUGIN_ID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    [BepInProcess("valheim.exe")]
    [BepInProcess("valheim_server.exe")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Read by the SetControls prefix; while false, attack is left untouched and the counter
        /// stops.
        /// </summary>
        public static bool IsActive = true;
        /// <summary>
        /// When true, every firing tick sets attack even if the attack input is not held.
        /// </summary>
        public static bool KeepAttacking = false;
        public static ConfigEntry<int> nexusID;
        public static ConfigEntry<string> ToggleKey;
        public static ConfigEntry<string> KeepAttackingKey;
        public static ConfigEntry<int> Delay;
        public static ConfigEntry<bool> SetDelayByWeapon;
        public static ConfigEntry<int> AxeDelay;
        public static ConfigEntry<int> ClubDelay;
        public static ConfigEntry<int> PickAxeDelay;
        public static ConfigEntry<int> SpearDelay;
        public static ConfigEntry<int> AtgeirDelay;
        public static ConfigEntry<int> SwordDelay;
        public static ConfigEntry<int> KnifeDelay;
        public static ConfigEntry<int> HammerDelay;

        private void Awake()
        {
            nexusID = Config.Bind<int>("General", "NexusID", 236, "Nexus mod ID for updates");
            ToggleKey = Config.Bind<string>("General", "ToggleKey", "h", "The keybind to toggle HoldAttack. Set to none to deactivate");
            KeepAttackingKey = Config.Bind<string>("General", "KeepAttackingKey", "k", "The keybind to toggle attacking on permanently. Set to none to deactivate");
            // Config.Bind reads each value from the plugin's config file and writes the default
            // when it is missing; the per-weapon delays below are consulted only when
            // SetDelayByWeapon is true.
            Delay = Config.Bind<int>("General", "Delay", 25, "The number of FixedUpdates before the attack is activated again. Decrease this if you are experiencing a delay between attacks.");
            SetDelayByWeapon = Config.Bind<bool>("Weapons", "SetDelayByWeapon", false, "Set the delay for each weapon.");
            AxeDelay = Config.Bind<int>("Weapons", "AxeDelay", 25, "Delay when using axe.");
            ClubDelay = Config.Bind<int>("Weapons", "ClubDelay", 25, "Delay when using club.");
            PickAxeDelay = Config.Bind<int>("Weapons", "PickAxeDelay", 25, "Delay when using pickaxe.");
            SpearDelay = Config.Bind<int>("Weapons", "SpearDelay", 25, "Delay when using spear.");
            AtgeirDelay = Config.Bind<int>("Weapons", "AtgeirDelay", 25, "Delay when using atgeir.");
            SwordDelay = Config.Bind<int>("Weapons", "SwordDelay", 25, "Delay when using sword.");
            KnifeDelay = Config.Bind<int>("Weapons", "KnifeDelay", 20, "Delay when using knife.");
            HammerDelay = Config.Bind<int>("Weapons", "HammerDelay", 30, "Delay when using hammer.");


            // PatchAll finds the HarmonyPatch classes in this assembly, here the two nested ones,
            // and applies their prefixes.
            var harmony = new Harmony(PluginInfo.PLUGIN_ID);
            harmony.PatchAll();
        }

        [HarmonyPatch(typeof(Player), "SetControls")]
        private class Player_PatchHoldAttack
        {
            /// <summary>
            /// Recomputed on every call, so a weapon swap or a config change applies at the next
            /// tick.
            /// </summary>
            static int currentDelay;

            /// <summary>
            /// Harmony matches parameters by name; taking attack by ref lets the new value reach
            /// the original SetControls.
            /// </summary>
            private static void Prefix(Player __instance, ref bool attack, bool attackHold)
            {
                if (IsActive)
                {
                    ItemDrop.ItemData itemData = __instance?.GetCurrentWeapon();
                    string itemName = "";
                    if (itemData != null && itemData.m_dropPrefab != null)
                    {
                        itemName = itemData.m_dropPrefab.name;
                    }
                    // No weapon, or a weapon without a drop prefab, leaves itemName empty and
                    // falls back to the general delay.
                    if (!SetDelayByWeapon.Value || itemName == "")
                    {
                        currentDelay = Delay.Value;
                    }
                    else
                    {
                        // Matching is by name prefix in this order, so a prefab named KnifeFlint
                        // takes KnifeDelay (default 20); any unmatched name uses Delay.
                        if (itemName.StartsWith("Axe"))
                        {
                            currentDelay = AxeDelay.Value;
                        }
                        else if (itemName.StartsWith("Club"))
                        {
                            currentDelay = ClubDelay.Value;
                        }
                        else if (itemName.StartsWith("Pickaxe"))
                        {
                            currentDelay = PickAxeDelay.Value;
                        }
                        else if (itemName.StartsWith("Spear"))
                        {
                            currentDelay = SpearDelay.Value;
                        }
                        else if (itemName.StartsWith("Atgeir"))
                        {
                            currentDelay = AtgeirDelay.Value;
                        }
                        else if (itemName.StartsWith("Sword"))
                        {
                            currentDelay = SwordDelay.Value;
                        }
                        else if (itemName.StartsWith("Knife"))
                        {
                            currentDelay = KnifeDelay.Value;
                        }
                        else if (itemName.StartsWith("Hammer"))
                        {
                            currentDelay = HammerDelay.Value;
                        }
                        else
                        {
                            currentDelay = Delay.Value;
                        }
                    }
                    
                    // The comparison uses the value before the increment: with a delay of 25 the
                    // count runs 0 to 25, fires on the 26th call and resets, so attack is
                    // rewritten every 26 calls; a delay of 0 or less fires on every call. Between
                    // firings attack passes through unchanged.
                    if (count++ >= currentDelay)
                    {                        
                        attack = KeepAttacking || attackHold;
                        count = 0;
                    }
                }
            }            
            /// <summary>
            /// Static, so one count is shared by every Player instance.
            /// </summary>
            static int count;
        }

        [HarmonyPatch(typeof(Player), "Update")]
        private class Player_UpdateInput
        {
            private static void Prefix(Player __instance)
            {
                // Update runs for every player loaded nearby; only the local player's reads keys.
                if (__instance != Player.m_localPlayer)
                {
                    return;
                }
                // Input.GetKeyDown(string) takes a Unity key name and is true only on the frame
                // the key goes down, so one press flips the flag once; none or an empty value
                // skips the check.
                if (ToggleKey.Value != "none" && ToggleKey.Value != "" && Input.GetKeyDown(ToggleKey.Value))
                {
                    IsActive = !IsActive;
                }
                if (KeepAttackingKey.Value != "none" && KeepAttackingKey.Value != "" && Input.GetKeyDown(KeepAttackingKey.Value))
                {
                    KeepAttacking = !KeepAttacking;
                }
            }
        }
    }
}
