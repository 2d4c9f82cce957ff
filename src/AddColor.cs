/*
 * Fades the _AddColor shader property on every material under this object that has it. Awake wraps
 * those materials in EntityAddColor entries, each keeping its color at that moment. Play sets each
 * entry's start and end colors from the fade direction and the tint, then starts the timer. Update
 * blends by elapsed time divided by fade time. Without auto-destroy the fade reverses each time it
 * completes and never stops; with it, the fade stops at the end, removes the component, and
 * OnDestroy sets every tracked material's _AddColor to black.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モデルシェーダーの加色をフェード
/// </summary>
public class AddColor : MonoBehaviour
{	
	public float m_fadeTime = 1.0f;
	public Color m_addColor = new Color( 1.0f , 1.0f , 1.0f , 1.0f );
	public EFadeType m_fade = EFadeType.eFADE_IN;
	private bool m_autoDestroy = false;
	private float m_time = 0f;
	private float m_localFadeTime = 0f;
	private bool m_isFade = false;

	private List<EntityAddColor> m_entityList = new List<EntityAddColor>();

	public enum EFadeType
	{
		eFADE_IN,
		eFADE_OUT
	}

	private class EntityAddColor
	{
		private Material m_material = null;
		private Color m_startColor;
		private Color m_endColor;
		private Color m_initColor;

		public EntityAddColor( Material material )
		{
			m_material = material;
			m_initColor = m_material.GetColor("_AddColor");
		}

		public void SetFadeColor( EFadeType fade , Color addColor )
		{
			// Fade-in starts at the tint and returns to the material's original color; fade-out
			// goes from the original color to the tint.
			if( fade == EFadeType.eFADE_IN )
			{
				m_startColor = addColor;
				m_endColor = m_initColor;
			}
			else
			{
				m_startColor = m_initColor;
				m_endColor = addColor;
			}
		}

		public void Update(float param)
		{
			// This is a linear blend. For example, start (1,1,1,1), end (0,0,0,1) and param 0.25
			// give (0.75,0.75,0.75,1). Update keeps param between 0 and 1.
			Color lerpColor = (m_endColor-m_startColor)*param;
			lerpColor += m_startColor;
			m_material.SetColor("_AddColor" , lerpColor);
		}

		public void DefaultColor()
		{
			// Sets black, not the color read in the constructor.
			m_material.SetColor("_AddColor" , Color.black);
		}
	}

	private void Start()
	{

	}


	private void Awake()
	{
		Renderer[]	renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			// Renderer.materials returns this renderer's own material instances, so the fade
			// changes only this object.
			Material[] materials = renderer.materials;
			for(int i = 0; i < materials.Length; i++)
			{
				if( true == materials[i].HasProperty("_AddColor"))
				{
					m_entityList.Add(new EntityAddColor(materials[i]));
				}
			}
		}
	}


	private void Update()
	{
		if( false == m_isFade ){ return; }

		// When a fade completes, the direction flips and Play restarts it, so it keeps going back
		// and forth until the component is destroyed, unless auto-destroy is set.
		float	normalizeTime = (Time.time-m_time)/m_localFadeTime;

		if( 1.0f <= normalizeTime )
		{
			if( m_autoDestroy )
			{
				normalizeTime = 1.0f;
				m_isFade = false;
			}
			else
			{
				// Play below has just swapped the start and end colors, so 0 shows the new start,
				// which is the old end, and the color does not jump.
				normalizeTime = 0.0f;

				if( m_fade == EFadeType.eFADE_IN )
					m_fade = EFadeType.eFADE_OUT;
				else
					m_fade = EFadeType.eFADE_IN;

				Play();
			}
		}
	
		foreach (EntityAddColor entity in m_entityList)
		{
			entity.Update(normalizeTime);
		}

		// Destroy triggers OnDestroy, which then sets every tracked material to black.
		if(m_autoDestroy && !m_isFade)
		{
			Destroy(this);
		}
	}

	public void Play()
	{
		m_isFade = true;
		m_localFadeTime = m_fadeTime;
		m_time = Time.time;

		foreach (EntityAddColor entity in m_entityList)
		{
			entity.SetFadeColor( m_fade , m_addColor );
		}
	}

	/// <summary>
	/// Sets every fade setting before starting. With destroy true, the component removes itself
	/// after a single fade.
	/// </summary>
	public void Play( AddColor.EFadeType fade , Color addColor , float fadeTime , bool destroy = false)
	{
		m_fade = fade;
		m_addColor = addColor;
		m_fadeTime = fadeTime;
		m_autoDestroy = destroy;
		Play();
	}

	/// <summary>
	/// In looping mode this stays true until the component is destroyed.
	/// </summary>
	public bool IsPlaying()
	{
		return m_isFade;
	}

	public void OnDestroy()
	{
		foreach (EntityAddColor entity in m_entityList)
		{
			entity.DefaultColor();
		}
	}

}
