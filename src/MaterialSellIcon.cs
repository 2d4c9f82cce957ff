/*
 * Material icon subtype with no members of its own; it behaves as MaterialIcon.
 */
using UnityEngine;


public class MaterialSellIcon : MaterialIcon
{
    
}
