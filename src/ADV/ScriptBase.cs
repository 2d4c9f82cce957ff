/*
 * Base of the script commands. Each one lives as a component beside the ADVManager it finds in
 * Awake, takes its parameter strings through Init and signals completion through IsEnd. End sets
 * IsEnd before removing the component. The helpers read optional parameters with defaults.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptBase : MonoBehaviour 
	{
		//発行元のマネージャ。
		public ADVManager Manager{get;set;}
		//終了状態
		public bool IsEnd{ get; set;}

		//ログ使用の参照用
		private bool m_bOpenLog = false;
		public bool IsOpenLog{ get{ return m_bOpenLog; }}
		//ログ操作を受け取る
		private void SwitchDispLog(bool sw)
		{
			m_bOpenLog = sw;
		}

		//バインダー
		protected bool IsExistParam(string[] param,int index)
		{
			return param.Length > index;
		}
		
		protected string GetParam(string[] param,int index, string org="")
		{
			return( param.Length > index && !string.IsNullOrEmpty(param[index]))? param[index] : org;
		}
		/// <summary>
		/// A missing or empty entry gives org, and present text that fails to parse gives 0 because
		/// TryParse overwrites ret. For ["5","x"], index 0 gives 5, index 1 gives 0 and index 2
		/// gives -1.
		/// </summary>
		protected int GetInt(string[] param,int index, int org=-1)
		{
			int ret = -1;
			if( param.Length > index && !string.IsNullOrEmpty(param[index]) )
			{
				int.TryParse(param[index],out ret);
				return ret; 
			}
			else
			{
				return org;
			}  
		}
		
		protected float GetFloat(string[] param,int index, float org=0.0f)
		{
			float ret = -1.0f;
			if( param.Length > index  && !string.IsNullOrEmpty(param[index]))
			{
				float.TryParse(param[index],out ret);
				return ret;  
			}
			else { return org; }
		}	

		public virtual void Awake()
		{
			Manager = GetComponent<ADVManager>();
			IsEnd = false;
		}

		public virtual void Init(string[] param,bool skip)
		{
			IsEnd = true;
		}
		
		protected virtual void Update()
		{}

		public virtual void SwitchLog(bool disp)
		{}
	
		public virtual void Skip()
		{}

		public virtual void BlockDisp()
		{}


		//破棄(EnfOfStepのスキップで使う)
		protected virtual void End()
		{
			IsEnd = true;
			GameObject.Destroy(this);
		}

	}
}
