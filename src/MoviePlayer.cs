using UnityEngine;
using UnityEngine.Serialization;

////////////////////////////////////////////////////////////////
// MoviePlayeクラス
////////////////////////////////////////////////////////////////

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(UITexture))]
public class MoviePlayer : MonoBehaviour
{

}
