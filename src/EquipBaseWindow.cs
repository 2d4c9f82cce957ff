using UnityEngine;
/**
 	強化されるベース装備のリスト
 */
public class EquipBaseWindow : EquipListWindow
{
}
