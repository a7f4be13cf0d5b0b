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
		/// With AutoUpdate on, UpdateShape runs first so DrawShape uses values refreshed this frame.
		/// </summary>
		void Update()
		{
			if (AutoUpdate)
			{
				UpdateShape();
			}
			DrawShape();
		}
		
		public abstract void UpdateShape();
		public abstract void DrawShape();
	}
}
