using UnityEngine;

public class setRenterTextureMipmaps : MonoBehaviour {
	public RenderTexture m_ReflectionTexture;
	public Material mat;
	public bool useMipMaps = true;
	public Camera cam;
	// Use this for initialization
	void Start () {
		// A 256x256 texture with a 16-bit depth buffer and optional mipmaps; cam renders into it
		// and mat displays it.
		m_ReflectionTexture = new RenderTexture(256, 256, 16);
		m_ReflectionTexture.name = "__MirrorReflection";
		m_ReflectionTexture.isPowerOfTwo = true;
		m_ReflectionTexture.hideFlags = HideFlags.DontSave;
		m_ReflectionTexture.antiAliasing = 1;
		m_ReflectionTexture.useMipMap = useMipMaps;
		cam.targetTexture = m_ReflectionTexture;
		mat.mainTexture = m_ReflectionTexture;
	}
}
