// Stand-in for AllocMem, a widely shared debugging script that shows the heap's size and
// allocation rate on screen. The engine stand-in draws nothing, so neither does this.
using UnityEngine;

public class AllocMem : MonoBehaviour
{
}
