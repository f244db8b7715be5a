// Stand-in for the standard assets' BlurEffect camera image effect: nothing is rendered here, the
// component only keeps its settings and its enabled state.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
    /// <summary>Number of blur passes; more passes blur more.</summary>
    public int iterations = 3;
}
