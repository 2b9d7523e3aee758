// Stand-in for the game's own Player and ItemDrop: the player holds the item it is given and keeps
// the attack value that SetControls last received (the swing the game would start). No other game
// behaviour.
using UnityEngine;

public class Player
{
    private readonly ItemDrop.ItemData weapon;

    /// <summary>
    /// The player this machine controls; the host sets it.
    /// </summary>
    public static Player m_localPlayer;

    /// <summary>
    /// The attack value that SetControls last received.
    /// </summary>
    public bool m_attack;

    public Player(ItemDrop.ItemData weapon)
    {
        this.weapon = weapon;
    }

    public void Update()
    {
    }

    public void SetControls(bool attack, bool attackHold)
    {
        m_attack = attack;
    }

    public ItemDrop.ItemData GetCurrentWeapon()
    {
        return weapon;
    }
}

public class ItemDrop
{
    public class ItemData
    {
        public GameObject m_dropPrefab;
    }
}
