/*
 * Caches one Material per shader name, creating it on the first Get from Shader.Find and marking
 * it DontSave. Dispose hands every cached material to GraphicsUtils.Destroy and empties the cache,
 * so later Gets build new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace UnityEngine.PostProcessing
{ public sealed class MaterialFactory : IDisposable
  { private Dictionary<string, Material> m_Materials;
    public MaterialFactory()
    { m_Materials = new Dictionary<string, Material>(); }
    public Material Get(string shaderName)
    { Material result;
      if (!m_Materials.TryGetValue(shaderName, out result))
      { var shader = Shader.Find(shaderName);
        // An unknown name throws and caches nothing, so the next Get tries Shader.Find again.
        if (shader == null) { throw new ArgumentException(string.Format("Shader not found ({0})", shaderName)); }
        // The name keeps only the text after the last '/', so Hidden/Post FX/Bloom becomes PostFX
        // - Bloom; with no '/', the whole name is used.
        result = new Material(shader)
        { name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
          hideFlags = HideFlags.DontSave
        };
        m_Materials.Add(shaderName, result);
      }
      return result;
    }
    public void Dispose()
    { var enumerator = m_Materials.GetEnumerator();
      while (enumerator.MoveNext())
      { var mat = enumerator.Current.Value; GraphicsUtils.Destroy(mat); }
      m_Materials.Clear();
    }
  }
}
