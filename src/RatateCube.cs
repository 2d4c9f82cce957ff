/*
 * Spins its object about the Y axis at 15 degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class RatateCube : MonoBehaviour
{
	void
	Update()
	{
		transform.Rotate( 0.0f, 15.0f * Time.deltaTime, 0.0f );
	}
}
