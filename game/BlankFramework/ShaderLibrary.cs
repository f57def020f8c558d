/*
 * Finds shaders by name, first among all shaders under Resources/Shaders, loaded once into a
 * static cache, then through Shader.Find.
 */
using UnityEngine;

namespace BlankFramework {
public class ShaderLibrary {

    protected static Shader[] shaders = null;

    public static Shader GetShader(string name)
    {

        if (shaders == null)
        {
            shaders = Resources.LoadAll<Shader>("Shaders");
        }

        foreach (Shader s in shaders)
        {
            if (s.name == name)
                return s;
        }

        return Shader.Find(name);
    }
}
}
