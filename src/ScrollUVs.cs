using UnityEngine;

/// <summary>
/// Sets the texture offset each frame on the chosen material slots.
/// </summary>
public class ScrollUVs : MonoBehaviour {

    public Vector2 uvOffset;
    public int[] m_affectedMaterialIndex;

    private Renderer _renderer;

	// Use this for initialization
	void Start () 
    {
        _renderer = gameObject.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        for (int i = 0; i < m_affectedMaterialIndex.Length; i++)
        {
            // Renderer.materials returns copies of the materials for this renderer, so shared
            // materials stay unchanged.
            _renderer.materials[m_affectedMaterialIndex[i]].mainTextureOffset = uvOffset;
        }
	}
}
