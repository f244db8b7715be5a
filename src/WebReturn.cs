/*
 * A plain holder for one string, rt_content, with no behavior.
 */
using UnityEngine;

public class WebReturn {
    public string rt_content;
}
