// Stand-in for NGUI's HUDText (floating text on a widget): the scripts only look it up with
// GetComponent, so it holds nothing.
using UnityEngine;

public class HUDText : MonoBehaviour
{
}
