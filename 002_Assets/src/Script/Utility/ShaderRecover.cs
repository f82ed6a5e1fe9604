using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shader recover.
/// This Script is to recover shaders of renderers.
/// when player have 2D GPU only, the shader of renderer can be like '_error_Shader'. because it's broken.
/// </summary>
public class ShaderRecover : MonoBehaviour
{
    public List<Renderer> renders;

    private void Awake()
    {
        for (int i = 0; i < renders.Count; ++i)
        {
            // sharedMaterials returns a copy of the array, so it is assigned back below.
            Material[] renderMat = renders[i].sharedMaterials;
            for (int j = 0; j < renderMat.Length; ++j)
            {
                if (renderMat[j] == null
                    || renderMat[j].shader == null)
                {
                    continue;
                }

                // Each shader is replaced with the one Shader.Find returns for the same name;
                // these are shared materials, so every renderer using them is affected.
                renderMat[j].shader = Shader.Find(renderMat[j].shader.name);
            }

            renders[i].sharedMaterials = renderMat;
        }
    }

    [ContextMenu("GetRenderers")]
    public void GetRenderers()
    {
        // Editor context-menu helper: appends child renderers, including inactive ones, skips ones
        // already listed, and never removes entries.
        if(renders == null)
        {
            renders = new List<Renderer>();
        }

        List<Renderer> childRenderers = new List<Renderer>(gameObject.GetComponentsInChildren<Renderer>(true));
        for(int i = 0; i < childRenderers.Count; ++i)
        {
            if(renders.Contains(childRenderers[i]))
            {
                continue;
            }

            renders.Add(childRenderers[i]);
        }
    }
}
