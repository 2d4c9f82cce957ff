/*
 * Toggles its own GameObject twice, leaving activeSelf as it was before.
 */
using UnityEngine;

/// <summary>
/// オブジェクトリフレッシュ.
/// </summary>
public class ObjectRefresh : MonoBehaviour
{
    void Refresh()
    {
        gameObject.SetActive(!gameObject.activeSelf);
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
