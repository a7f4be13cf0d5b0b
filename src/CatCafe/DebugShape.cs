using UnityEngine;

namespace CatCafe
{
	/// <summary>
	/// Runs Update in the editor too, so shapes show in the Scene view without entering play mode.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class DebugShape : MonoBehaviour {
		
		public bool AutoUpdate = true;
		
		/// <summary>
		/// UpdateShape runs first so DrawShape always uses values refreshed this frame.
		/// </summary>
		void Update()
		{
			UpdateShape();
			DrawShape();
		}
		
		public abstract void UpdateShape();
		public abstract void DrawShape();
	}
}
