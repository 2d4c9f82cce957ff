/*
 * Spawns effect prefabs, from Resources by battle effect index or from asset bundles by path, and
 * tracks them so they can be hidden or deleted together. GameEffectManager is a single instance
 * created on first access; each creation method instantiates the prefab, registers its
 * EffectObject with the manager and parents it to the given object or to the manager. EffectObject
 * removes itself from the manager's list when destroyed, whether by its own timer, DeleteEffect or
 * the manager's DeleteEffectAll.
 */
using UnityEngine;
using System.Collections;


public class EffectObject : MonoBehaviour {
// 変数

	//エフェクトタイプ
	public enum EEffectType
	{
		eNORMAL,
	}
	//オート削除
	public bool m_autoDelete;
	//削除時間
	public float m_time = 2.0f;
	//親参照
	GameEffectManager m_effectManager;
	//親オブジェクト参照
	GameObject m_parent;
	/// <summary>
	/// Defaults to eNORMAL, the only value, so SetActiveEffect with eNORMAL matches every effect
	/// unless it was changed.
	/// </summary>
	EffectObject.EEffectType m_type;

// 関数
	public void SetParam( GameEffectManager manager) {
		// Registers the effect with the manager and, when m_autoDelete is on, schedules
		// destruction after m_time seconds, 2 by default.
		m_effectManager = manager;
		if(m_effectManager){
			m_effectManager.AddEffectObject(this);
		}
		if(m_autoDelete){
			SetDeleteTime(m_time);
		}
	}

	// Update is called once per frame
	void Update () {


	}
	
	public void DeleteEffect(bool listRemove = true) {
		// DeleteEffectAll passes false because removing from the list while it iterates would
		// throw.
		if(listRemove && m_effectManager){
			m_effectManager.RemoveEffectObject(this);
			Debug.Log("Remove Effect");
		}
		GameObject.Destroy(this.gameObject);
	}
	
	public void SetParentObject(GameObject obj) {
		// Assigning transform.parent keeps the current world position.
		transform.parent = obj.transform;
		m_parent = obj;
	}
	
	void OnDestroy() {
		// Unregisters on any destruction, including the delayed one from SetDeleteTime; removing
		// an object no longer in the list does nothing.
		if(m_effectManager){
			m_effectManager.RemoveEffectObject(this);
		}
	}
	
	public void SetEffectType(EffectObject.EEffectType type) {
		m_type = type;
	}
	
	public EffectObject.EEffectType GetEffectType() {
		return m_type; 
	}
	
	public void SetPosition(Vector3 pos) {
		this.gameObject.transform.position = pos;
	}
	public void SetLocalPosition(Vector3 pos) {
		this.gameObject.transform.localPosition = pos;
	}
	public void SetScale(Vector3 scale) {
		this.gameObject.transform.localScale = scale;
	}
	public void SetRotation(Quaternion rot) {
		this.gameObject.transform.localRotation = rot;
	}
	
	public void SetDeleteTime(float time) {
		// Unity destroys the object after the given seconds, and OnDestroy then unregisters it.
		Destroy(this.gameObject, time);
	}

}


public class GameEffectManager : MonoBehaviour {

// 変数
	static GameEffectManager sInstance = null;
	static public GameEffectManager Instance {
		get {
			// AddComponent runs Awake at once, which sets sInstance, so the getter returns the new
			// component.
			if(null == sInstance){
				GameObject inst = new GameObject();
				inst.AddComponent<GameEffectManager>();
			}
			return sInstance;
		}
	}
	
	ArrayList m_effectList = new ArrayList();
	public bool dbgDelete = false;
	
// 関数
	// Use this for initialization
	void Awake () {
		if(null == sInstance){
			sInstance = this;
			m_effectList.Clear();
		}
		else{
			// A second manager removes only its component, not its GameObject.
			Destroy(this);
		}
	}
	
	void Start () {
		// The list is cleared in Awake, before any effect can register.
	}
	
	// Update is called once per frame
	void Update () {
		
		// Polls a flag so the whole list can be cleared by setting dbgDelete; the flag resets
		// after one run.
		if(dbgDelete){
			Debug.Log("DeleteAll");
			DeleteEffectAll();
			dbgDelete = false;
		}
		
	}
	
	//エフェクトをすべて削除
	public void DeleteEffectAll() {
		// Destroy is deferred, so each OnDestroy runs after Clear and finds nothing left to
		// remove.
		foreach(EffectObject obj in m_effectList){
			if(obj){
				obj.DeleteEffect(false);
			}
		}
		m_effectList.Clear();
	}
	
	//リストに追加
	public void AddEffectObject(EffectObject obj) {
		m_effectList.Add(obj);
	}
	
	public void RemoveEffectObject(EffectObject obj) {
		m_effectList.Remove(obj);
	}
	
	public void SetActiveEffect(EffectObject.EEffectType type, bool active) {
		for(int i = 0; i < m_effectList.Count; i++){
			EffectObject obj = (EffectObject)m_effectList[i];
			if(obj.GetEffectType() == type){
				obj.gameObject.SetActive(active);
			}
		}
	}
    
	//エフェクト生成（バトル用）
	public EffectObject CreateEffect(EBattleEffect effect, Vector3 pos, Vector3 scale, Quaternion rot, GameObject parent = null) {
		// The transform overloads set world position after parenting, then local scale and local
		// rotation.
		EffectObject effe = CreateEffect(effect, parent);

		if(effe){
			effe.SetPosition( pos );
			effe.SetScale(scale);
			effe.SetRotation(rot);
		}
		
		return effe;
	}
    
	public EffectObject CreateEffect( EBattleEffect effect, Vector3 pos, Vector3 scale, GameObject parent = null ) {
		EffectObject effe = CreateEffect(effect, parent);
		
		if(effe){
			effe.SetPosition( pos );
			effe.SetScale(scale);
		}
		
		return effe;
	}

	// エフェクト生成（位置指定）
	public EffectObject CreateEffect( EBattleEffect effect, Vector3 pos, GameObject parent = null ) {
		EffectObject effe = CreateEffect(effect, parent);
		if(effe){
			effe.SetPosition( pos );
		}
		return effe;
	}

	public EffectObject CreateEffect(EBattleEffect effect, GameObject parent = null) {
	 	GameObject obj = null;
		EffectObject effe = null;
		
		// The resource path is the fixed folder plus the table entry at the effect's enum value.
		string name = "Battle/Effect/" + BattleDefine.scBattleEffectPath[(int)effect];
		
		obj = (GameObject)GameObject.Instantiate(Resources.Load(name));
		if(obj){
			effe = obj.GetComponent<EffectObject>();
			if(effe){
				// Registering comes before parenting; without a parent the effect is placed under
				// the manager's object.
				effe.SetParam(this);
				if(parent){
					effe.SetParentObject(parent);
				}
				else{
					effe.SetParentObject(this.gameObject);
				}
			}
			else{
				Debug.LogWarning("Effect Script Null");
			}
		}
		else{
			Debug.LogWarning("Effect Null");
		}
		return effe;
	}

	public EffectObject CreateSkillEffect(int charaId, GameObject parent = null) {
	 	GameObject obj = null;
		EffectObject effe = null;
		
		// charaId is zero-padded to four digits, so 7 loads fx_skill_0007.
		string name = "battle/effect/skill/" + string.Format("fx_skill_{0:D4}", charaId);
		
		// Only the first asset returned for the path is instantiated.
		obj = (GameObject)GameObject.Instantiate(AssetBundleManager.Get(name)[0] as GameObject);
		if(obj){
			effe = obj.GetComponent<EffectObject>();
			if(effe){
				effe.SetParam(this);
				if(parent){
					effe.SetParentObject(parent);
				}
				else{
					effe.SetParentObject(this.gameObject);
				}
			}
			else{
				Debug.LogWarning("Effect Script Null");
			}
		}
		else{
			Debug.LogWarning("Effect Null");
		}
		return effe;
	}

	//フリックエフェクト
	public EffectObject CreateFlickEffect(string name, GameObject parent = null) {
	 	GameObject obj = null;
		EffectObject effe = null;
		
		string pname = "battle/effect/flick/" + name;
		
		obj = (GameObject)GameObject.Instantiate(AssetBundleManager.Get(pname)[0] as GameObject);
		if(obj){

			effe = obj.GetComponent<EffectObject>();
			if(effe){
				effe.SetParam(this);
				if(parent){
					effe.SetParentObject(parent);
				}
				else{
					effe.SetParentObject(this.gameObject);
				}
			}
			else{
				Debug.LogWarning("Effect Script Null");
			}
		}
		else{
			Debug.LogWarning("Effect Null");
		}
		return effe;
	}
	
	public EffectObject CreateBossEffect(string effectName, GameObject parent = null) {
	 	GameObject obj = null;
		EffectObject effe = null;
		
		string name = "battle/boss/effect/" + effectName;
		
		obj = (GameObject)GameObject.Instantiate(AssetBundleManager.Get(name)[0] as GameObject);
		if(obj){

			effe = obj.GetComponent<EffectObject>();
			if(effe){
				effe.SetParam(this);
				if(parent){
					effe.SetParentObject(parent);
				}
				else{
					effe.SetParentObject(this.gameObject);
				}
			}
			else{
				Debug.LogWarning("Effect Script Null");
			}
		}
		else{
			Debug.LogWarning("Effect Null");
		}
		return effe;
	}
	
}
