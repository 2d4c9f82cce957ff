// Stand-in for Pauser, a shared script that pauses the objects that carry it: Pause() turns off
// the other scripts on every object with a Pauser.
using UnityEngine;

public class Pauser : MonoBehaviour
{
	public static void Pause()
	{
		foreach (Pauser pauser in FindObjectsOfType<Pauser>())
			foreach (MonoBehaviour behaviour in pauser.GetComponents<MonoBehaviour>())
				if (behaviour != pauser) behaviour.enabled = false;
	}
}
