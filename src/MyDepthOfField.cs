/*
 * Full-screen image effect that renders each camera frame through a material made lazily from the
 * assigned shader, disabling itself where image effects or that shader are unsupported and
 * destroying the material on disable.
 */
using UnityEngine;

public class MyDepthOfField : MonoBehaviour
{
	public Shader shader;
			
	void OnEnable () {
	}
	
	protected virtual void Start ()
	{
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		if (!shader || !shader.isSupported)
			enabled=false;
	}

	Material m_Material;
	protected Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material (shader);
				m_Material.hideFlags = HideFlags.DontSave;
			}
			return m_Material;
		}
	}

	
	protected virtual void OnDisable () {
		if( m_Material ) {
			Destroy( m_Material );
		}
	}	

	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		Graphics.Blit(source,destination,material);
	}
}
