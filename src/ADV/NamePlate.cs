/*
 * Shows a speaker name on a plate sprite chosen by ENamePlateType and widens the plate to fit; the
 * in and out animations are left to an AnimationController.
 */
namespace ADV
{
	public class NamePlate : UnityEngine.MonoBehaviour 
	{
		protected const string csNAME_PLATE_PREFIX = "adv_serif_wid_name_";

		public UISprite m_sPlate;
		public UILabel m_sText;
		public AnimationController m_sAnim;

		public void Update()
		{
			if( UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.U))
			{
				Set("tesssssssssatastea",ENamePlateType.eMAIN);
			}
		}

		public bool IsIn
		{
			get{ return m_sAnim.IsInAnimationEnd(); }
		}
		public bool IsOut
		{
			get{ return m_sAnim.IsOutAnimationEnd(); }
		}

		public void AnimEnd()
		{
			m_sAnim.AnimationEnd();
		}

		public void In()
		{
			m_sAnim.PlayInAnimation();
		}
		public void Out()
		{
			if( !m_sAnim.IsOutAnimationEnd() )
			{ 
				m_sAnim.PlayOutAnimation(); 
			}
		}

		public void Set(string str, ENamePlateType plate)
		{
			m_sText.text = str;
			// The plate value is padded to two digits, so a value of 1 selects
			// adv_serif_wid_name_01.
			m_sPlate.spriteName = csNAME_PLATE_PREFIX + ((int)plate).ToString("D2");

			Adjst();
		}

		//テキストの量に合わせて長さを調整
		private void Adjst()
		{
			// Adds 90 to the label width, so a 200-wide label gives a 290-wide plate.
			m_sPlate.width = 90 + m_sText.width;
		}
	}//---
}
