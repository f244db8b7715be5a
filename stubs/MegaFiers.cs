// Stand-in for MegaFiers' morph modifier (MegaMorph with its MegaMorphChan channels) and its
// modifier host (MegaModifyObject): no mesh is deformed, the channel percentages are kept by name.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorphChan
{
    public string mName;
    /// <summary>How far the channel's target shape is applied, 0 to 100.</summary>
    public float Percent;

    public MegaMorphChan(string name)
    {
        mName = name;
    }
}

public class MegaMorph : MonoBehaviour
{
    readonly Dictionary<string, MegaMorphChan> channels = new Dictionary<string, MegaMorphChan>();

    /// <summary>The channel with that name, created at 0 percent on first use.</summary>
    public MegaMorphChan GetChannel(string name)
    {
        MegaMorphChan chan;
        if (!channels.TryGetValue(name, out chan))
        {
            chan = new MegaMorphChan(name);
            channels[name] = chan;
        }
        return chan;
    }
}

public class MegaModifyObject : MonoBehaviour
{
    /// <summary>The mesh the modifiers work on.</summary>
    public Mesh mesh;
}
