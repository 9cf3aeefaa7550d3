using UnityEngine;

public class frustumVisible : MonoBehaviour {
	public bool isVisible;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		isVisible = IsVisibleFrom(renderer, Camera.main);
	}
	
	/// <summary>
    /// Determine whether or not the renderer is inside the frustum of the
    /// camera.
    /// </summary>
    /// <returns>true if the renderer is at least partially in the frustum,
    /// else false.</returns>
    /// <param name="renderer">The renderer.</param>
    /// <param name="camera">The camera.</param>
    public bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
		var planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
