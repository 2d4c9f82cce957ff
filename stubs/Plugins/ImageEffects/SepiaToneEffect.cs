// Stand-in for the sepia-tone image effect (SepiaToneEffect, a camera post-process). Written from
// the scripts' use: a component the ADV scene holds; it draws nothing.
using UnityEngine;

public class SepiaToneEffect : MonoBehaviour { }
