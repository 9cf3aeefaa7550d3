using UnityEngine;

/// <summary>
/// Disable parent transform.
/// </summary>
public class disableParentTransform : MonoBehaviour {
    /// <summary>
    /// Deactivating the parent hides this object too; a root object has a null parent here.
    /// </summary>
    public void DisableGameObjectEvent(){
		transform.parent.gameObject.SetActive (false);
	}
	
}
