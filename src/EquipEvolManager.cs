/*
 * Runs the equipment evolution screen. It lists owned equipment as bases, looks up the recipes for
 * the chosen base, and then fills the material, ready, status and cost windows for the recipe it
 * picks. Execution is a chain of callbacks: a server check, an optional alchemy-point top-up, a
 * confirm popup, then the evolution request, whose result is handed to m_rootManager for the
 * presentation. Window changes play the out-animation first and start the in-animation from a
 * coroutine that waits for it to end. Popups are loaded from Resources on first use, reused, and
 * destroyed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Master;

public class EquipEvolManager : MonoBehaviour {
 public EquipEvolMaterial m_materialWindow;
 public EquipListWindow m_baseWIndow;
 public EquipEvolReady m_readyWindow;
 public EquipEvolStatusBase m_baseStatus;
 public EquipEvolCost m_cost;

 public AnimationController m_evolWindowAnim;
 public AnimationController m_baseWindowAnim;
 public MixBackManager m_rootManager;
 public UIButton m_btnBaseSelect;
 public TutorialMessageWindow m_tutorialMessage;
 public UIButton m_btnBack;
 public UIButton m_btnBaseBack;
 public GameObject m_LevelShortness;

 private UserEquipItemList m_equipList;

 private UserEquipItem m_baseEquip;
 private EquipListWindowBase<EquipListIcon>.IconInfo m_baseIconInfo;
 private RecipeEquipInfo m_execRecive;
 /// <summary>
 /// Set by EvolveCheck and read by OpenExecConfirm, so a confirm can only be opened after a check
 /// has come back.
 /// </summary>
 private EquipEvolutionCheckiInfo m_sCheckResult;
 private List<EquipmentEvolNeed> m_vNeedMaterial;
 private EquipEvolConfirm m_sShortfallConfirm;
 private EquipMixConfirm m_sExecConfirm;
 /// <summary>
 /// Alchemy-point cost of the selected recipe, worked out in SetMaterialList and compared against
 /// inventory before confirming.
 /// </summary>
 private int m_needCost;
 private PopupAddRenkin m_renkinAddDiag;
 private EquipEvolTreeListWindow m_sEvolTree;
 private EquipEvolRandomListWindow m_sEvolPossibilityList;

 private void Awake() {
 }
 private void Start() {
  Reset();
 }

 /// <summary>
 /// Rebuilds the base list from the current inventory and clears the materials and status. It runs
 /// at Start and again after an evolution so the list shows the evolved equipment.
 /// </summary>
 private void Reset() {
  m_equipList = GetEvolBaseList();
  m_baseWIndow.CreateEquipList(m_equipList);

  SetMaterialList(new List<EquipmentEvolNeed>(),null);
  m_baseStatus.SetParam(null,null);
 }

 private UserEquipItemList GetEvolBaseList() {
  return UserEquipItemList.CreateList();
 }

 /// <summary>
 /// Moves the selection highlight from the previous icon to the new one before resolving recipes.
 /// </summary>
 public void selectEquipBase(EquipListIcon selectIcon) {
  if(m_baseIconInfo != null) {
   m_baseIconInfo.m_icon.SetSelectEffect(false);
  }
  m_baseIconInfo = selectIcon.m_info;
  m_baseIconInfo.m_icon.SetSelectEffect(true);
  decidedEquipBase();
 }

 /// <summary>
 /// Needs m_baseIconInfo to be set. With no recipes nothing happens; with one recipe it is used
 /// directly; with several, a selection popup calls SelectRecipe with the player's choice.
 /// </summary>
 public void decidedEquipBase() {
  m_baseEquip = m_baseIconInfo.m_equip;
  List<Master.RecipeEquipInfo> recipe = MasterData.Recipe.Find(m_baseEquip.m_masterData.cn);
  if(recipe.Count <= 0) {
   return;
  }
  if(recipe.Count == 1) {
   SelectRecipe(recipe[0]);
  } else {
   if(null == m_sEvolTree) {
    GameObject prefab = Instantiate(Resources.Load("UI/Common/PopupEvolSelect")) as GameObject;
    m_sEvolTree = prefab.GetComponent<EquipEvolTreeListWindow>();
   }
   m_sEvolTree.Init(recipe,m_baseEquip,SelectRecipe);
  }
 }

 /// <summary>
 /// Only shows every recipe for the base in a list popup; it selects nothing.
 /// </summary>
 public void OnOpenRandomRecipeList() {
  m_baseEquip = m_baseIconInfo.m_equip;
  List<Master.RecipeEquipInfo> recipe = MasterData.Recipe.Find(m_baseEquip.m_masterData.cn);
  if(recipe.Count <= 0) {
   return;
  }

  if(null == m_sEvolPossibilityList) {
   GameObject prefab = Instantiate(Resources.Load("UI/Common/PopupEvolList")) as GameObject;
   m_sEvolPossibilityList = prefab.GetComponent<EquipEvolRandomListWindow>();
  }
  m_sEvolPossibilityList.Init(recipe,m_baseEquip);
 }

 /// <summary>
 /// Turns the recipe's materials into entries that carry the held counts. They are kept in
 /// m_vNeedMaterial because the confirm popups reuse them. recipe_type 1 is passed to the status
 /// window as a normal evolution.
 /// </summary>
 public void SelectRecipe(RecipeEquipInfo recipe) {
  m_execRecive = recipe;
  List<EquipmentEvolNeed> needMaterialList = new List<EquipmentEvolNeed>();
  foreach(ContainerMaterial material in recipe.compose.material) {
   needMaterialList.Add(new EquipmentEvolNeed(material.material_cn,material.count));
  }
  m_vNeedMaterial = needMaterialList;
  SetMaterialList(needMaterialList,recipe);
  m_baseStatus.SetParam(m_baseEquip,recipe,m_materialWindow.IsUseExItem());
  m_baseStatus.SetNormalEvol(1 == recipe.recipe_type);
  ChangeEvolWindow();
 }

 /// <summary>
 /// flag becomes the completeness passed to the cost window, which enables the execute button. For
 /// recipe_type 2 the base must reach the level_cap_def of the rarity of the recipe's base_cn
 /// equipment; with a cap of 50 and level 45, flag is false and the level-shortness marker shows.
 /// </summary>
 public void SetMaterialList(List<EquipmentEvolNeed> list,Master.RecipeEquipInfo recipe) {
  m_materialWindow.SetMaterials(recipe,list,UpdateUseMaterial);
  m_readyWindow.SetMaterialList(list);

  bool flag = true;
  m_LevelShortness.SetActive(false);
  if(m_baseEquip != null && recipe != null) {
   EquipInfo equip = MasterData.Equip.Find(recipe.base_cn);
   RarityInfo rarity = MasterData.Rarity.Find(equip.rarity_cn);

   if(recipe.recipe_type == 2) {
    int MyLevel = m_baseEquip.LevelInfo.level;
    int NeedLevel = rarity.equip.level_cap_def;
    flag &= NeedLevel <= MyLevel;
    m_LevelShortness.SetActive(NeedLevel > MyLevel);
    if(NeedLevel > MyLevel) {
     m_baseStatus.SetEnoughLevel();
    }
   }

   // The cost is the count of the alchemy-point entry in the recipe's price; it stays 0 if there
   // is no price or no such entry.
   int cost = 0;
   PriceInfo priceInfo = MasterData.Price.Find(recipe.price_cn);
   PriceItem priceItem = null;
   if(priceInfo != null) {
    priceItem = priceInfo.item.Where(x => x.cn == (int)EItem.eALCHEMY_POINT).FirstOrDefault();
   }
   if(priceItem != null) {
    cost = priceItem.count;
   }
   m_cost.SetCost(cost,flag,(ERecipeType)recipe.recipe_type);
   m_needCost = cost;
  } else {
   m_cost.SetCost(0,false,ERecipeType.eNORMAL);
   m_needCost = 0;
  }
 }

 /// <summary>
 /// Level times 100 times the material count, so level 3 with 2 materials gives 600; a null base
 /// gives 0.
 /// </summary>
 private int GetEvolCost(UserEquipItem equip,int materialNum) {
  if(equip == null) {
   return 0;
  }
  return equip.m_userData.level * 100 * materialNum;
 }

 /// <summary>
 /// After a top-up, the inventory is read again. The confirm opens only if the cost is now covered,
 /// and the held display refreshes either way.
 /// </summary>
 private void OnRenkinAddFinish() {
  int hasNum = GameStateManager.GetInventoryItemNum((int)EItem.eALCHEMY_POINT);
  if(m_needCost <= hasNum) {
   OpenExecConfirm();
  }
  m_cost.UpdatePoss();
 }

 /// <summary>
 /// Needs a base and a recipe to be selected; the server reply goes to EvolveCheck.
 /// </summary>
 public void OnButtonExec() {
  NetworkManager.InventoryComposeEquipEvolutionCheck((int)m_baseEquip.m_userData.id,m_execRecive.result_cn,m_execRecive.recipe_cn,EvolveCheck);
 }

 /// <summary>
 /// Only ePROGRESS continues. The three statuses that allow evolution first check alchemy points:
 /// needing 500 with 320 held opens the top-up for 180, and enough points go straight to the
 /// confirm.
 /// </summary>
 private void EvolveCheck(EAction result) {
  if(result != EAction.ePROGRESS) {
   return;
  }
  m_sCheckResult = GameStateManager.ResData.stone;
  EquipEvolutionStat status = (EquipEvolutionStat)m_sCheckResult.status;
  switch(status) {
   case EquipEvolutionStat.eOK:
   case EquipEvolutionStat.eUSE_MONEY:
   case EquipEvolutionStat.eNG_MONEY_NOT_ENOUGH:
    int hasNum = GameStateManager.GetInventoryItemNum((int)EItem.eALCHEMY_POINT);
    if(m_needCost > hasNum) {
     if(null == m_renkinAddDiag) {
      m_renkinAddDiag = PopupAddRenkin.Create();
     }
     m_renkinAddDiag.Init(m_needCost - hasNum,OnRenkinAddFinish);
    } else {
     OpenExecConfirm();
    }
    break;
   case EquipEvolutionStat.eNG:
   default:
    PopupManager.Create("進化できません",null,ESEMenuKind.eWINDOW_OPEN);
    break;
  }
 }

 /// <summary>
 /// eOK asks for a plain confirm of the materials. The two money statuses open the shortfall
 /// confirm with the count the server returned. Anything else shows an error popup.
 /// </summary>
 private void OpenExecConfirm() {
  switch((EquipEvolutionStat)m_sCheckResult.status) {
   case EquipEvolutionStat.eOK:
    if(null == m_sExecConfirm) {
     GameObject prefab = Instantiate(Resources.Load("UI/Common/PopupEquipMix01")) as GameObject;
     m_sExecConfirm = prefab.GetComponent<EquipMixConfirm>();
    }
    m_sExecConfirm.Init("以下のアイテムを使って進化させますか？",string.Empty,m_vNeedMaterial,EvolveConfirm);
    break;
   case EquipEvolutionStat.eUSE_MONEY:
   case EquipEvolutionStat.eNG_MONEY_NOT_ENOUGH:
    if(null == m_sShortfallConfirm) {
     GameObject prefab = Instantiate(Resources.Load("UI/Common/PopupEquipMix02")) as GameObject;
     m_sShortfallConfirm = prefab.GetComponent<EquipEvolConfirm>();
    }
    m_sShortfallConfirm.Init(m_vNeedMaterial,m_sCheckResult.count,EvolveConfirm);
    break;
   case EquipEvolutionStat.eNG:
   default:
    PopupManager.Create("進化できません",null,ESEMenuKind.eWINDOW_OPEN);
    break;
  }
 }

 /// <summary>
 /// Only ePROGRESS sends the request. The flag is true only when no extra item is in use and the
 /// recipe is not type 1.
 /// </summary>
 private void EvolveConfirm(EAction result) {
  switch(result) {
   case EAction.ePROGRESS:
    bool flag = !m_materialWindow.IsUseExItem();
    if(m_execRecive.recipe_type == 1) {
     flag = false;
    }
    NetworkManager.InventoryComposeEquipEvolution((int)m_baseEquip.m_userData.id,m_execRecive.result_cn,m_execRecive.recipe_cn,flag,Evolve);
    break;
  }
 }

 /// <summary>
 /// Uses the id of the first equipment in the response and stops if there is none. Both the
 /// out-animation, which ends in Reset, and the root manager's evolution presentation, which ends
 /// by showing the evolution window again, are started here.
 /// </summary>
 private void Evolve(EAction result) {
  if(result != EAction.ePROGRESS) {
   return;
  }
  if(GameStateManager.ResData.get == null || GameStateManager.ResData.get.equip == null || GameStateManager.ResData.get.equip.Count == 0) {
   return;
  }
  int equipId = (int)GameStateManager.ResData.get.equip[0].id;

  UserEquipItem equip = new UserEquipItem(GameStateManager.Inventory.GetEquip(equipId),false);

  m_readyWindow.OutPopup();

  OutEvolWindow(() => {
   //進化された装備表示の為アイコンを更新する
   Reset();
  });

  m_rootManager.ExecEvol(equipId,m_execRecive,false,() => {
   InEvolWindow();
  });
 }

 public void ChangeBaseWindow() {
  OutEvolWindow(() => {
   InBaseWindow();
  });
  ;
 }

 public void ChangeEvolWindow() {
  OutBaseWindow(() => {
   InEvolWindow();
  });
 }

 /// <summary>
 /// Turns the back button back on, shows the evolution window with its in-animation, and hides the
 /// base window.
 /// </summary>
 public void InEvolWindow() {
  m_btnBack.enabled = true;
  if(m_evolWindowAnim != null) {
   m_evolWindowAnim.gameObject.SetActive(true);
   m_evolWindowAnim.PlayInAnimation();
   m_baseWindowAnim.gameObject.SetActive(false);
  }
  if(m_baseWindowAnim != null) {
   m_baseWindowAnim.gameObject.SetActive(false);
  }
 }

 /// <summary>
 /// The back button stays disabled while the window animates out. endAction only runs if the
 /// animation controller is assigned.
 /// </summary>
 public void OutEvolWindow(Action endAction = null) {
  m_btnBack.enabled = false;
  if(m_evolWindowAnim != null) {
   m_evolWindowAnim.PlayOutAnimation();
   if(endAction != null) {
    StartCoroutine(GameStateManager.CheckAnimationEnd(m_evolWindowAnim,endAction));
   }
  }
 }

 /// <summary>
 /// Mirror of InEvolWindow for the base list.
 /// </summary>
 public void InBaseWindow() {
  m_btnBaseBack.enabled = true;
  if(m_baseWindowAnim != null) {
   m_baseWindowAnim.PlayInAnimation();
   m_baseWindowAnim.gameObject.SetActive(true);
  }
  if(m_evolWindowAnim != null) {
   m_evolWindowAnim.gameObject.SetActive(false);
  }
 }

 public void OutBaseWindow(Action endAction = null) {
  m_btnBaseBack.enabled = false;
  if(m_baseWindowAnim != null) {
   m_baseWindowAnim.PlayOutAnimation();
   if(endAction != null) {
    StartCoroutine(GameStateManager.CheckAnimationEnd(m_baseWindowAnim,endAction));
   }
  }
 }

 /// <summary>
 /// Called by the material window when extra items are added or removed, so the status preview
 /// reflects them. It needs a recipe to have been selected.
 /// </summary>
 private void UpdateUseMaterial() {
  m_baseStatus.SetParam(m_baseEquip,m_execRecive,m_materialWindow.IsUseExItem());
  m_baseStatus.SetNormalEvol(1 == m_execRecive.recipe_type);
 }

 /// <summary>
 /// One required material: its master data, the count the recipe needs, and the count held.
 /// </summary>
 public class EquipmentEvolNeed {
  public MaterialInfo material;
  public int needNum;
  public int quantity;
  public bool isNoGet;

  public EquipmentEvolNeed(MaterialInfo mat,int need,int num) {
   SetParam(mat,need,num);
  }

  /// <summary>
  /// The held count comes from the inventory, or 0 if the material is not held; isNoGet ends up
  /// false in both cases.
  /// </summary>
  public EquipmentEvolNeed(int cn,int need) {
   MaterialInfo material = MasterData.Material.Find(cn);
   InventoryMaterialInfo invenmat = GameStateManager.Inventory.GetMaterial(cn);
   if(invenmat != null) {
    quantity = invenmat.count;
    isNoGet = false;
   } else {
    quantity = 0;
    isNoGet = false;
   }
   SetParam(material,need,quantity);
  }

  private void SetParam(MaterialInfo mat,int need,int num) {
   material = mat;
   needNum = need;
   quantity = num;
  }
 }

 /// <summary>
 /// Destroys every popup this screen created lazily.
 /// </summary>
 private void OnDestroy() {
  if(null != m_sShortfallConfirm) {
   Destroy(m_sShortfallConfirm.gameObject);
   m_sShortfallConfirm = null;
  }
  if(null != m_sExecConfirm) {
   Destroy(m_sExecConfirm.gameObject);
   m_sExecConfirm = null;
  }
  if(null != m_renkinAddDiag) {
   Destroy(m_renkinAddDiag.gameObject);
  }
  if(null != m_sEvolTree) {
   Destroy(m_sEvolTree.gameObject);
  }
  if(null != m_sEvolPossibilityList) {
   Destroy(m_sEvolPossibilityList.gameObject);
  }
  m_renkinAddDiag = null;
 }
}
