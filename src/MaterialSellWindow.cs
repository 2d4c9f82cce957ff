using UnityEngine;

/// <summary>
/// Adds no members and uses MaterialListWindow as is.
/// </summary>
public class MaterialSellWindow : MaterialListWindow
{

}
