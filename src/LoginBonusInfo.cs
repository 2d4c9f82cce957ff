/*
 * Fills the login bonus panel with the given month's period, the time left until the next bonus,
 * extra text and a month marker. SetParam computes the values and passes them to the setters, each
 * of which leaves its label unchanged on null.
 */
using UnityEngine;

public class LoginBonusInfo : MonoBehaviour
{
    #region Const

    private const int OFFSET_HOUR = -4;

    private const string PERIOD_FORMAT = "{0}～{1}";
    private const string NEXT_BONUS_FORMAT = "次のログインボーナスまであと{0:00}時間{1:00}分";
	
    #endregion

    #region Parameter

    [SerializeField] public UILabel m_PeriodLabel = null;
    [SerializeField] public UILabel m_NextTimeLabel = null;
    [SerializeField] public UILabel m_FollowsTextLabel = null;
    [SerializeField] public GameObject m_MonthParent = null;

    #endregion

    /// <summary>
    /// パネルの初期化
    /// </summary>
    public void SetParam( int month, string next, System.DateTime nowDate, string etc )
	{
		System.DateTime next_date = System.DateTime.Parse( next );
		// 現在の月
		System.DateTime this_month = new System.DateTime( nowDate.Year, month, 1 );
		System.DateTime end_month = GameStateManager.EndOfMonth( this_month );
		
		System.TimeSpan tm = new System.TimeSpan( 0, 0, 0 );;
		// A next date at or before nowDate leaves the span at zero, shown as 00 hours 00 minutes.
		if( next_date > nowDate ) {
			tm = ( next_date - nowDate );
		}
		
        SetPeriodLabel( string.Format( PERIOD_FORMAT, this_month.ToString( "M/d" ), end_month.ToString( "M/d" )) );
        // Hours is a component, not a total, so 1 day 2 hours 5 minutes shows as 02時間05分.
        SetNextTimeLabel( string.Format( NEXT_BONUS_FORMAT, tm.Hours, tm.Minutes ) );
		SetFollowTextLabel( etc );
        SetMonthObject( month );
    }

    /// <summary>
    /// 現在表示月の月のラベルを表示
    /// </summary>
    public void SetMonthObject(int month)
    {
        // The child is found by the month number as its name; other month children are never
        // hidden here.
        Transform child = m_MonthParent.transform.Find(month.ToString());
        if (child == null)
        {
            return;
        }

        child.gameObject.SetActive(true);
    }

    public void SetPeriodLabel(string periodText)
    {
        if (periodText != null) m_PeriodLabel.text = periodText;
    }

    public void SetNextTimeLabel(string timeText)
    {
        if (timeText != null) m_NextTimeLabel.text = timeText;
    }

    public void SetFollowTextLabel(string followText)
    {
        if (followText != null) m_FollowsTextLabel.text = followText;
    }
}
