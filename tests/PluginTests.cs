using System.Reflection;
using UnityEngine;
using Xunit;

namespace HoldAttack.Tests
{
    /// <summary>
    /// The patches and their counter are static, so the plug-in is loaded once and these tests run
    /// one after another, each from the default settings.
    /// </summary>
    public class PluginTests
    {
        static PluginTests()
        {
            // As the loader does: create the plug-in and send it the engine's Awake message.
            typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
        }

        public PluginTests()
        {
            Plugin.IsActive = true;
            Plugin.KeepAttacking = false;
            Plugin.ToggleKey.Value = "h";
            Plugin.Delay.Value = 25;
            Plugin.SetDelayByWeapon.Value = false;
        }

        /// <summary>
        /// One physics frame as the game runs it: keys down, Update, then SetControls.
        /// </summary>
        private static bool Frame(Player player, bool attack, bool attackHold, params string[] keys)
        {
            Input.KeysDown.Clear();
            Input.KeysDown.UnionWith(keys);
            player.Update();
            player.SetControls(attack, attackHold);
            return player.m_attack;
        }

        /// <summary>
        /// The number of frames without a press up to and including the next swing; 0 if none
        /// comes in 100.
        /// </summary>
        private static int FramesToSwing(Player player, bool attackHold)
        {
            for (int frames = 1; frames <= 100; frames++)
            {
                if (Frame(player, false, attackHold))
                {
                    return frames;
                }
            }
            return 0;
        }

        private static Player Holding(string prefab)
        {
            return new Player(new ItemDrop.ItemData { m_dropPrefab = new GameObject(prefab) });
        }

        [Fact]
        public void HoldingAttackSwingsEvery26thCall()
        {
            var player = new Player(null);
            Assert.NotEqual(0, FramesToSwing(player, true));
            Assert.Equal(26, FramesToSwing(player, true));
            Assert.Equal(26, FramesToSwing(player, true));
            Assert.True(Frame(player, true, true));
            Assert.Equal(25, FramesToSwing(player, true));
            Assert.Equal(0, FramesToSwing(player, false));
        }

        [Fact]
        public void DelayFollowsTheWeaponFamily()
        {
            Plugin.SetDelayByWeapon.Value = true;
            Plugin.Delay.Value = 5;
            var families = new[] { Plugin.AxeDelay, Plugin.ClubDelay, Plugin.PickAxeDelay, Plugin.SpearDelay, Plugin.AtgeirDelay, Plugin.SwordDelay, Plugin.KnifeDelay, Plugin.HammerDelay };
            var prefabs = new[] { "AxeBronze", "Club", "PickaxeAntler", "SpearFlint", "AtgeirIron", "SwordIron", "KnifeFlint", "Hammer" };
            for (int i = 0; i < families.Length; i++)
            {
                families[i].Value = 10 + i;
                Player player = Holding(prefabs[i]);
                FramesToSwing(player, true);
                Assert.Equal(11 + i, FramesToSwing(player, true));
            }
            Assert.Equal(6, FramesToSwing(new Player(null), true));
            Assert.Equal(6, FramesToSwing(Holding("Torch"), true));
            Plugin.SetDelayByWeapon.Value = false;
            Assert.Equal(6, FramesToSwing(Holding("KnifeFlint"), true));
        }

        [Fact]
        public void ToggleKeyTurnsTheRepeatOffAndOn()
        {
            var player = new Player(null);
            Player.m_localPlayer = player;
            Frame(player, false, true, "h");
            // Another player loaded nearby runs Update on the same frame.
            new Player(null).Update();
            Assert.Equal(0, FramesToSwing(player, true));
            Frame(player, false, true, "h");
            Assert.NotEqual(0, FramesToSwing(player, true));
            foreach (string key in new[] { "none", "" })
            {
                Plugin.ToggleKey.Value = key;
                Frame(player, false, true, key);
                Assert.True(Plugin.IsActive);
            }
        }

        [Fact]
        public void KeepAttackingKeySwingsWithTheButtonReleased()
        {
            var player = new Player(null);
            Player.m_localPlayer = player;
            Frame(player, false, false, "k");
            Assert.NotEqual(0, FramesToSwing(player, false));
            Assert.Equal(26, FramesToSwing(player, false));
            Frame(player, false, false, "k");
            Assert.Equal(0, FramesToSwing(player, false));
        }
    }
}
