/*
 * Draws the battle background. Init loads the texture by map ID and layer type into the material
 * and collects the grid's materials. Start scales the object up on taller screens. Update runs a
 * delayed color fade on both the background and grid materials, timed by BattleFixedTime's delta.
 * FadeOut fades from the EType's default color to its target color and, once it runs, sets
 * m_bFade. FadeIn goes back to the default color only if m_bFade is set, reusing the EType from
 * the last FadeOut.
 */
using UnityEngine;

public class BattleBG : MonoBehaviour
{
  public enum EType
  {
    eSP_ATTACK,
    eFLICK,
  }

  public enum EFade
  {
    eNONE,
    eIN,
    eOUT,
  }

  EType m_type;
  EFade m_fadeType;
  public Material m_material;          // 背景のマテリアル
  public Material[] m_gridMaterial;          //! グリッドのマテリアル

  public float m_fadeTime;    // フェード時間
  public float m_currentTime; // 現在の時間
  public float m_delayTime;    // フェード前のディレイ
  public float m_currentDelayTime; // 現在の時間                  
  public Color[] m_defaultColor, m_targetColor; // フェードの最終色
  public GameObject m_gridObj;  //! グリッドオブジェクト
  public bool m_bFade;

  private Vector3 m_defScale;    //! パネル広げる前の大きさ
  

  // ダンジョンIDと種類(0:背景1:前景)を引数にロードして内部バッファに登録
  public void Init(int mapID, int type)
  {
    m_material = gameObject.renderer.material;

    // レーン初期化
    string loadPath = string.Format("btl_bg/bg_battle_back_{0:D3}_{1:D2}", mapID, type);
    // Only the first asset returned for that path is used.
    Texture tex = AssetBundleManager.Get(loadPath)[0] as Texture;
    m_material.mainTexture = tex;

    // グリッド初期化
    m_gridMaterial = m_gridObj.renderer.materials;
  }

  /// <summary>
  /// 表示を修正する
  /// </summary>
  void Resize()
  {
    // Ratio is height over width. 1136x640 gives 0.56 (no scaling), 960x640 gives 0.67 (1.15), and
    // 1024x768 gives 0.75 (1.25).
    float ratio = (float)Screen.height / (float)Screen.width;
    float scaleMul = 1.0f;

    if (ratio <= 0.63f)
    {
      // 大きくしない
    }
    else if (ratio <= 0.65f)
    {
      // 大きくしない
    }
    else if (ratio <= 0.7f)
    {
      scaleMul = 1.15f;
    }
    else
    {
      scaleMul = 1.25f;
    }

    // Scaling from the size saved in Start means repeated calls do not compound.
    transform.localScale = m_defScale * scaleMul;
  }

  void Start()
  {
    // 大きくする前の大きさを保存
    m_defScale = transform.localScale;
    Resize();
  }
  
  // Update is called once per frame
  void Update()
  {
    if (m_fadeType != EFade.eNONE)
    {
      // ディレイ
      if (m_delayTime >= 0f && m_currentDelayTime <= m_delayTime)
      {
        m_currentDelayTime += BattleFixedTime.Instance.DeltaTime;
        return;
      }

      // タイム加算
      m_currentTime += BattleFixedTime.Instance.DeltaTime;
      switch (m_fadeType)
      {
        case EFade.eIN:
          if (m_bFade == true)
          {
            // Color.Lerp clamps t to 0..1, so once m_currentTime reaches m_fadeTime the color
            // equals the end color exactly and the equality check below ends the fade.
            Color color = Color.Lerp(m_targetColor[(int)m_type], m_defaultColor[(int)m_type], m_currentTime / m_fadeTime);

            m_material.SetColor("_Color", color);
            foreach (Material mater in m_gridMaterial)
            {
              mater.SetColor("_Color", color);
            }

            // ぴったり合ったらフェード終了
            if (color == m_defaultColor[(int)m_type])
            {
              m_fadeType = EFade.eNONE;
              m_bFade = false;
            }
          }
          else
          {
            // With no prior out fade nothing changes, and m_fadeType stays eIN, so this branch
            // runs again every frame.
            m_bFade = false;
          }
          break;

        case EFade.eOUT:
          // This marks that an out fade has run, which lets a later FadeIn take effect. The end of
          // the out fade leaves it set.
          m_bFade = true;
          Color col = Color.Lerp(m_defaultColor[(int)m_type], m_targetColor[(int)m_type], m_currentTime / m_fadeTime);

          m_material.SetColor("_Color", col);
          foreach (Material mater in m_gridMaterial)
          {
            mater.SetColor("_Color", col);
          }

          // ぴったり合ったらフェード終了
          if (col == m_targetColor[(int)m_type])
          {
            m_fadeType = EFade.eNONE;
          }
          break;
      }
    }
  }

  // 指定色→デフォルト色
  public void FadeOut(EType type, float fadeTime, float delay = 0.0f)
  {
    m_type = type;
    m_fadeTime = fadeTime;
    m_delayTime = delay;
    m_currentTime = 0.0f;
    m_currentDelayTime = 0.0f;
    m_fadeType = EFade.eOUT;
    // m_bFade is cleared here but set again on the first frame of the out fade after the delay.
    m_bFade = false;
  }

  // デフォルト色→指定色
  public void FadeIn(float fadeTime, float delay = 0.0f)
  {
    // m_type is not set here, so the colors come from the last FadeOut's type.
    m_fadeTime = fadeTime;
    m_delayTime = delay;
    m_currentTime = 0.0f;
    m_currentDelayTime = 0.0f;
    m_fadeType = EFade.eIN;
  }
}
