/*
 * Saves a sort and filter choice for the mix-base list, loads it back, and checks that another
 * list still reads the defaults.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The equipment lists' sort and filter choice, kept per list.
	public class EquipSortTests : EngineTest
	{
		[Fact]
		public void EachListKeepsItsOwnSortAndFilters()
		{
			// With nothing saved yet, the defaults are level descending with no attack filter on.
			var fresh = EquipSort.LoadParam(EquipSort.ESaveGroup.eMIX_BASE);
			Assert.Equal(EquipSort.ESortType.eLEVEL_DESC, fresh.m_sortType);
			Assert.DoesNotContain(true, fresh.m_attacks.Values);

			var choice = new EquipSort.EquipSortFilter();
			choice.m_sortType = EquipSort.ESortType.eRARE_DESC;
			choice.m_attacks[EAttackType.eMAGIC] = true;
			choice.m_equips[EEquipCategory.eHEAD] = true;
			choice.m_elements[EElement.eNONE] = true;
			choice.m_elements[EElement.eDARK] = true;
			EquipSort.SaveParam(EquipSort.ESaveGroup.eMIX_BASE, choice);

			// Each flag set above comes back true, and flags never set, such as slash, body and
			// fire, read false.
			var loaded = EquipSort.LoadParam(EquipSort.ESaveGroup.eMIX_BASE);
			Assert.Equal(EquipSort.ESortType.eRARE_DESC, loaded.m_sortType);
			Assert.True(loaded.m_attacks[EAttackType.eMAGIC]);
			Assert.False(loaded.m_attacks[EAttackType.eSLASH]);
			Assert.True(loaded.m_equips[EEquipCategory.eHEAD]);
			Assert.False(loaded.m_equips[EEquipCategory.eBODY]);
			Assert.True(loaded.m_elements[EElement.eNONE]);
			Assert.True(loaded.m_elements[EElement.eDARK]);
			Assert.False(loaded.m_elements[EElement.eFIRE]);

			// The material list's choice was never saved, so it keeps the default even though the
			// base list now sorts by rarity.
			Assert.Equal(EquipSort.ESortType.eLEVEL_DESC, EquipSort.LoadParam(EquipSort.ESaveGroup.eMIX_MATERIAL).m_sortType);
		}
	}
}
