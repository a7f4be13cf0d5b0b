using UnityEngine;

namespace CatCafe
{
	/// <summary>
	/// Outlines the object's RectTransform, taking width and height from its rect each frame while
	/// AutoUpdate is on; the object must carry a RectTransform.
	/// </summary>
	public class DebugRectangle : DebugShape {
		
		public Vector2 Size;
		public Color Color;
		
		private Vector2[] _corners = new Vector2[4];
		
		public override void DrawShape ()
		{
			_corners[0] = new Vector2(transform.position.x - Size.x / 2, transform.position.y - Size.y / 2);
			_corners[1] = new Vector2(transform.position.x - Size.x / 2, transform.position.y + Size.y / 2);
			_corners[2] = new Vector2(transform.position.x + Size.x / 2, transform.position.y + Size.y / 2);
			_corners[3] = new Vector2(transform.position.x + Size.x / 2, transform.position.y - Size.y / 2);
			
			DrawLineSegment(_corners[0], _corners[1]);
			DrawLineSegment(_corners[1], _corners[2]);
			DrawLineSegment(_corners[2], _corners[3]);
			DrawLineSegment(_corners[3], _corners[0]);
		}
		
		public override void UpdateShape ()
		{
			// The cast gives null for a plain Transform, so the next line throws on objects
			// without a RectTransform.
			RectTransform rect = transform as RectTransform;
			
			// Rect size is in local units and ignores scale and pivot, so the outline centres on
			// the position.
			Size = rect.rect.size;
		}
		
		private void DrawLineSegment(Vector2 start, Vector2 end)
		{
			Debug.DrawLine(start, end, Color, 0);
		}
	}
}
