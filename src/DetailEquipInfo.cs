using UnityEngine;

/// <summary>
/// Equipment info part of the friend detail window (InfoFriend). DetailFriend holds it but fills
/// nothing in: its rows (DetailFriendEquipInfo) show the gear.
/// </summary>
public class DetailEquipInfo : MonoBehaviour
{
}
