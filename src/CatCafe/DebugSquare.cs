/*
 * Outlines an axis-aligned square of side Size centred on the object's x and y world position,
 * redrawn every frame; UpdateShape is empty, so Size stays as set.
 */
using UnityEngine;

namespace CatCafe
{
	public class DebugSquare : DebugShape {
		
		public Color Color;
		public float Size = 1;
		
		private Vector2[] _corners = new Vector2[4];
		
		public override void DrawShape ()
		{
			// Corners run clockwise from bottom-left, so consecutive pairs are edges; with Size 1
			// at the origin they are (-0.5,-0.5), (-0.5,0.5), (0.5,0.5), (0.5,-0.5).
			_corners[0] = new Vector2(transform.position.x - Size / 2, transform.position.y - Size / 2);
			_corners[1] = new Vector2(transform.position.x - Size / 2, transform.position.y + Size / 2);
			_corners[2] = new Vector2(transform.position.x + Size / 2, transform.position.y + Size / 2);
			_corners[3] = new Vector2(transform.position.x + Size / 2, transform.position.y - Size / 2);
			
			DrawLineSegment(_corners[0], _corners[1]);
			DrawLineSegment(_corners[1], _corners[2]);
			DrawLineSegment(_corners[2], _corners[3]);
			DrawLineSegment(_corners[3], _corners[0]);
		}
		
		public override void UpdateShape ()
		{
			//This shape does not require updating
		}
		
		private void DrawLineSegment(Vector2 start, Vector2 end)
		{
			Debug.DrawLine(start, end, Color, 0);
		}
	}
}
