using System.Collections.Generic;

namespace Master {
	/// <summary>
	/// 進化に使う素材
	/// </summary>
	public class RecipeCompose {
		public ContainerMaterial[] material { set; get; }
	}

	/// <summary>
	/// One evolution recipe: base_cn becomes result_cn.
	/// </summary>
	public class RecipeEquipInfo {
		public int recipe_cn { set; get; }

		// ERecipeType: 1 = normal, 2 = needs the base at its rarity's level cap
		public int recipe_type { set; get; }

		public int base_cn { set; get; }
		public int result_cn { set; get; }
		public int price_cn { set; get; }
		public RecipeCompose compose { set; get; }

		// 追加で使えるアイテム
		public CatalogNo[] item { set; get; }
	}

	public class MasterRecipe : MasterBase {
		public RecipeEquipInfo[] list { set; get; }


		/// <summary>
		/// Every recipe whose base is this equipment, in list order; empty when there is none.
		/// </summary>
		public List<RecipeEquipInfo> Find( int baseCn ) {
			List<RecipeEquipInfo> result = new List<RecipeEquipInfo>();
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].base_cn == baseCn ) {
					result.Add( list[ i ] );
				}
			}

			return result;
		}
	}
}
