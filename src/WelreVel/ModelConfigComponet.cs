/*
 * Lets a spawned model's root object carry the ModelConfig it was built from.
 */
using UnityEngine;

namespace WelreVel
{
    public class ModelConfigComponet:MonoBehaviour
    {
        public ModelConfig config;
    }
}
