/*
 * Draws a plus-shaped debug cross centred on the object's x and y world position each frame, as
 * one horizontal and one vertical line of length Size; UpdateShape is empty, so Size only changes
 * when set by hand.
 */
using UnityEngine;

namespace CatCafe
{
	public class DebugCross : DebugShape {
		
		public Color Color;
		public float Size = 0.1f;
		
		private Vector2[] _endPoints = new Vector2[4];
		
		public override void DrawShape ()
		{
			_endPoints[0] = new Vector2(transform.position.x - Size / 2, transform.position.y);
			_endPoints[1] = new Vector2(transform.position.x + Size / 2, transform.position.y);
			
			_endPoints[2] = new Vector2(transform.position.x, transform.position.y - Size / 2);
			_endPoints[3] = new Vector2(transform.position.x, transform.position.y + Size / 2);
			
			DrawSegment(_endPoints[0], _endPoints[1]);
			DrawSegment(_endPoints[2], _endPoints[3]);
		}
		
		public override void UpdateShape ()
		{
		}
		
		public void DrawSegment(Vector2 start, Vector2 end)
		{
			// A duration of 0 shows the line for a single frame, so it has to be redrawn every
			// frame.
			Debug.DrawLine(start, end, Color,  0);
		}
	}
}
