// Does the loader's and the game's part: loads the plug-in, then runs one stand-in player a physics
// frame for each line of standard input: [count] [hold] [keys pressed on that frame].
using System.Reflection;
using HoldAttack;
using UnityEngine;

// As the loader does: create the plug-in and send it the engine's Awake message.
typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
var player = new Player(args.Length > 0 ? new ItemDrop.ItemData { m_dropPrefab = new GameObject(args[0]) } : null);
Player.m_localPlayer = player;
int frame = 0;
bool held = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int times = 1;
    if (words.Length > 0 && int.TryParse(words[0], out int count))
    {
        times = count;
        words = words[1..];
    }
    bool hold = words.Contains("hold");
    string[] keys = words.Where(word => word != "hold").ToArray();
    for (int i = 0; i < times; i++)
    {
        frame++;
        Input.KeysDown.Clear();
        Input.KeysDown.UnionWith(keys);
        player.Update();
        // The press is the first frame of a hold.
        player.SetControls(hold && !held, hold);
        held = hold;
        if (player.m_attack)
        {
            Console.WriteLine($"{frame} attack");
        }
    }
}
