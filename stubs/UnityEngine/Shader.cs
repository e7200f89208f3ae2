// Stand-in for Unity's Shader: one object per name. Not Unity's code; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader shader))
                {
                    shader = new Shader { name = name };
                    shaders[name] = shader;
                }
                return shader;
            }
        }
    }
}
