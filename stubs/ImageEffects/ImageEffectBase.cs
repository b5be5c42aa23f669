// Stands in for ImageEffectBase (Unity standard assets): a camera image effect drawn with a material made
// from its shader; an effect with no shader switches itself off.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    Material m_Material;

    protected virtual void Start()
    {
        if (shader == null)
        {
            enabled = false;
        }
    }

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shader);
            }
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (m_Material != null)
        {
            DestroyImmediate(m_Material);
            m_Material = null;
        }
    }
}
