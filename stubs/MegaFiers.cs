// Stand-in for MegaFiers' morph modifier (MegaMorph with its channels) and its modifier host
// (MegaModifyObject): no mesh is deformed, the channel percentages are kept by name.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorphChan
{
    /// <summary>How far the channel's target shape is applied, 0 to 100.</summary>
    public float Percent;
}

public class MegaMorph : MonoBehaviour
{
    readonly Dictionary<string, MegaMorphChan> channels = new Dictionary<string, MegaMorphChan>();

    /// <summary>The channel with that name, created at 0 percent on first use.</summary>
    public MegaMorphChan GetChannel(string name)
    {
        if (!channels.ContainsKey(name))
        {
            channels[name] = new MegaMorphChan();
        }
        return channels[name];
    }
}

public class MegaModifyObject : MonoBehaviour
{
    /// <summary>The mesh the modifiers work on.</summary>
    public Mesh mesh;
}
