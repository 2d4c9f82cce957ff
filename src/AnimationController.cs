using UnityEngine;

/// <summary>
/// In/out animation of a window or part: plays the in clip or the out clip on the Animation of
/// this object and keeps which side it is on, so that screens can wait for the end or jump to it.
/// A plain PlayIn/PlayOut does nothing when that side is already playing or reached; the Force
/// forms always play from the start. A missing clip reaches its end at once.
/// When an animation ends, the in or out end method is sent to its receiver (by default to this
/// object and the ones above it); SetOnEndMethod sets the out end receiver.
/// </summary>
public class AnimationController : MonoBehaviour
{
	private enum EState
	{
		eNONE,
		eIN,
		eOUT,
	}

	public AnimationClip	m_inAnimation;							// 表示アニメーション
	public AnimationClip	m_outAnimation;							// 非表示アニメーション

	/// <summary>Start で In アニメーションを再生する</summary>
	public bool				inAnimationStart = false;
	/// <summary>再生中は配下のウィジェットを毎フレーム更新させる</summary>
	public bool				checkWidgets = false;

	public GameObject		m_goInEndReceiver = null;				// In終了の通知先 (null なら自分から上へ)
	public string			m_sInEndMethod = "OnEndInAnimation";
	public GameObject		m_goOutEndReceiver = null;				// Out終了の通知先 (null なら自分から上へ)
	public string			m_sOutEndMethod = "OnEndOutAnimation";

	private EState			m_eState = EState.eNONE;
	private AnimationState	m_sPlaying = null;
	private bool			m_bNotify = false;						// 終了通知待ち

	void Start()
	{
		if( inAnimationStart )
		{
			PlayInAnimation();
		}
	}

	void LateUpdate()
	{
		if( !IsAnimationEnd() )
		{
			if( checkWidgets )
			{
				foreach( UIWidget widget in GetComponentsInChildren<UIWidget>() )
				{
					widget.MarkAsChanged();
				}
			}
			return;
		}
		if( m_bNotify )
		{
			m_bNotify = false;
			if( m_eState == EState.eIN )
			{
				Notify( m_goInEndReceiver, m_sInEndMethod );
			}
			else if( m_eState == EState.eOUT )
			{
				Notify( m_goOutEndReceiver, m_sOutEndMethod );
			}
		}
	}

	private void Notify( GameObject receiver, string method )
	{
		if( string.IsNullOrEmpty( method ) )
		{
			return;
		}
		if( receiver != null )
		{
			receiver.SendMessage( method, SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			gameObject.SendMessageUpwards( method, null, SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <summary>
	/// Plays the clip from its start; null when there is no clip to play.
	/// </summary>
	private AnimationState Play( AnimationClip clip )
	{
		Animation anim = animation;
		if( anim == null || clip == null )
		{
			return null;
		}
		if( anim.GetClip( clip.name ) == null )
		{
			anim.AddClip( clip, clip.name );
		}
		anim.Play( clip.name );
		return anim[clip.name];
	}

	private void Begin( EState state, AnimationClip clip )
	{
		m_eState = state;
		m_sPlaying = Play( clip );
		m_bNotify = true;
	}

	/// <summary>
	/// Puts the playing clip at its end.
	/// </summary>
	private void Finish()
	{
		if( m_sPlaying == null )
		{
			return;
		}
		m_sPlaying.enabled = true;
		m_sPlaying.time = ( m_sPlaying.speed < 0f ) ? 0f : m_sPlaying.length;
		animation.Sample();
		m_sPlaying.enabled = false;
	}

	public void PlayInAnimation()
	{
		if( m_eState != EState.eIN )
		{
			PlayForceInAnimation();
		}
	}

	public void PlayOutAnimation()
	{
		if( m_eState != EState.eOUT )
		{
			PlayForceOutAnimation();
		}
	}

	public void PlayForceInAnimation()
	{
		Begin( EState.eIN, m_inAnimation );
	}

	public void PlayForceOutAnimation()
	{
		Begin( EState.eOUT, m_outAnimation );
	}

	/// <summary>
	/// Shows the end of the in animation at once.
	/// </summary>
	public void SetInAnimEnd()
	{
		if( m_eState != EState.eIN )
		{
			m_eState = EState.eIN;
			m_sPlaying = Play( m_inAnimation );
			m_bNotify = false;
		}
		Finish();
	}

	/// <summary>
	/// Shows the end of the out animation at once.
	/// </summary>
	public void SetOutAnimEnd()
	{
		if( m_eState != EState.eOUT )
		{
			m_eState = EState.eOUT;
			m_sPlaying = Play( m_outAnimation );
			m_bNotify = false;
		}
		Finish();
	}

	/// <summary>
	/// Ends the animation that plays now (the side stays as it is).
	/// </summary>
	public void AnimationEnd()
	{
		Finish();
	}

	/// <summary>
	/// No animation of this controller plays.
	/// </summary>
	public bool IsAnimationEnd()
	{
		return m_sPlaying == null || animation == null || !animation.IsPlaying( m_sPlaying.name );
	}

	public bool IsInAnimationEnd()
	{
		return m_eState == EState.eIN && IsAnimationEnd();
	}

	public bool IsOutAnimationEnd()
	{
		return m_eState == EState.eOUT && IsAnimationEnd();
	}

	/// <summary>
	/// The method sent to target when the out animation has ended.
	/// </summary>
	public void SetOnEndMethod( GameObject target, string method )
	{
		m_goOutEndReceiver = target;
		m_sOutEndMethod = method;
	}
}
