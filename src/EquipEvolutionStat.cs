/// <summary>
/// Internal status codes numbered from 1: eOK is 1, eNG 4.
/// </summary>
enum EquipEvolutionStat
{
  eOK = 1,
  eUSE_MONEY,
  eNG_MONEY_NOT_ENOUGH,
  eNG
}
