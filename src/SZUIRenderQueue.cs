using UnityEngine; 

/// <summary> 
/// A lot of Unity's controls, for instance the scroll bars and scroll view controls, rely heavily on using Unity's GL class in order to draw, 
/// which has no ordering, or control rather, so it's always drawn behind everything else. 
/// This class sets the render queue of the shared material used by the renderer it is attached to, such as an NGUI control. 
/// 
/// Use : Attach this script to the object whose renderer requires it, select which queue to run it at 
/// then move it above the controls which shouldn't draw over the ui control 
/// 
/// runOnlyOnce disables the script after its first update while the scene is playing; it is optional. 
/// </summary> 
[ExecuteInEditMode] 
public class SZUIRenderQueue : MonoBehaviour { 
	
	// if true, then the code will automatically disable itself after the scene has been activated. 
	public bool runOnlyOnce = false; 
	/// <summary>
	/// Applied to the shared material, so every renderer sharing it is changed.
	/// </summary>
	public int renderQueue = 3000; 

	/// <summary>
	/// Applies the queue right away, including in edit mode.
	/// </summary>
	void Start() { 
		this.Update(); 
	}
	
	
	void Update() { 
		if( this.renderer != null ) 
			if( this.renderer.sharedMaterial != null ) 

				this.renderer.sharedMaterial.renderQueue = this.renderQueue; 

		// Disables itself only while playing, so edit mode keeps reapplying.
		if( this.runOnlyOnce&&Application.isPlaying ) 
			this.enabled = false; 

	}
	
	
}
