using UnityEngine;

/// <summary>
/// Replays a window's open/close tweens from their beginning: the tweens of one group on this
/// object (and on its children with m_inChildren), forward to open, reversed to close.
/// </summary>
public class UITweenReset : MonoBehaviour
{
	public bool		m_inChildren = false;		// 子のトゥイーンも対象にする
	public int		m_tweenGroup = 0;			// 対象のトゥイーングループ

	public void ResetTween( bool forward = true )
	{
		UITweener[] tweens = m_inChildren ? GetComponentsInChildren<UITweener>( true ) : GetComponents<UITweener>();
		foreach( UITweener tween in tweens )
		{
			if( tween.tweenGroup != m_tweenGroup )
			{
				continue;
			}
			// The direction is set first, so that the reset goes to that direction's start.
			tween.Play( forward );
			tween.ResetToBeginning();
			tween.Play( forward );
		}
	}

	public void ResetTweenForward()
	{
		ResetTween( true );
	}

	public void ResetTweenReverse()
	{
		ResetTween( false );
	}
}
