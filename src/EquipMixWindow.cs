using UnityEngine;
/**
 	装備リスト
 */
public class EquipMixWindow : EquipListWindow
{
}
