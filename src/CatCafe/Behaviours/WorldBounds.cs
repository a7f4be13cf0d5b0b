/*
 * Gives a rectangle in world space for clamping, testing, random sampling and spreading points in
 * a row. The rectangle is centred on the transform's position and sized by its RectTransform rect,
 * so each method casts the transform and needs a RectTransform there. Size is read fresh on every
 * call, so changes to the rect show up at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CatCafe.Behaviours
{
	public class WorldBounds : MonoBehaviour
	{
		public readonly int LayerMovableObstacle = 8;
		public readonly float ObstacleRadius = 0.8f;
		public readonly float ObstacleSpacing = 1f;

		public Bounds Bounds
		{
			get
			{
				// Bounds takes full size, so the extents are half the rect's width and height.
				Vector2 size = ((RectTransform) transform).rect.size;
				return new Bounds(transform.position, size);
			}
		}

		public Vector2 GetClosestInBoundsPoint(Vector2 targetPoint)
		{
			return GetClosestInBoundsPoint(targetPoint, Vector2.zero);
		}


		// will generate a point that keeps an object of size 'objectSize' within the bounds
		public Vector2 GetClosestInBoundsPoint(Vector2 targetPoint, Vector2 objectSize)
		{
			Vector2 size = ((RectTransform) transform).rect.size;

			float x = targetPoint.x;
			float y = targetPoint.y;

			// The whole objectSize is subtracted from the half-width. For example, width 20,
			// centre 0 and object 4 give the range -6 to 6, so x = 10 clamps to 6.
			float maxOffset = size.x / 2f - objectSize.x;
			float maxX = transform.position.x + maxOffset;
			float minX = transform.position.x - maxOffset;

			float centerX = (minX + maxX) / 2f;

			// If the object is wider than half the rect, the range flips and the point snaps to
			// the centre instead.
			if (maxX < minX)
			{
				x = centerX;
			}

			else if (x > maxX)
			{
				if (x < minX)
				{
					x = centerX;
				}
				else
				{
					x = maxX;
				}
			}

			else if (x < minX)
			{
				x = minX;
			}


			// The y axis follows the same clamping as x, using the rect height.
			maxOffset = size.y / 2f - objectSize.y;
			float maxY = transform.position.y + maxOffset;
			float minY = transform.position.y - maxOffset;

			float centerY = (minY + maxY) / 2f;

			if (maxY < minY)
			{
				y = centerY;
			}
			else if (y > maxY)
			{
				if (y < minY)
				{
					y = centerY;
				}
				else
				{
					y = maxY;
				}
			}

			else if (y < minY)
			{
				y = minY;
			}


			return new Vector2(x, y);
		}

		public Vector2 GetRandomPointInBounds()
		{
			Vector2 size = ((RectTransform) transform).rect.size;

			// The point is picked uniformly over the whole rect, relative to its centre.
			Vector2 localTargetPoint = new Vector2(
				UnityEngine.Random.Range(-size.x / 2, size.x / 2),
				UnityEngine.Random.Range(-size.y / 2, size.y / 2));

			return (Vector2)transform.position + localTargetPoint;
		}

		public bool IsPointInBounds(Vector2 point)
		{
			Vector2 size = ((RectTransform) transform).rect.size;

			float maxX = transform.position.x + size.x / 2f;
			float minX = transform.position.x - size.x / 2f;
			// Points exactly on an edge count as inside.
			if (point.x > maxX) return false;
			if (point.x < minX) return false;

			float maxY = transform.position.y + size.y / 2f;
			float minY = transform.position.y - size.y / 2f;
			if (point.y > maxY) return false;
			if (point.y < minY) return false;

			return true;
		}

		public bool DoBoundsOverlap(Bounds bounds)
		{
			return Bounds.Intersects(bounds);
		}

		public List<Vector2> GetHorizontalDistributedPoints(int numberOfPoints)
		{
			return GetHorizontalDistributedPoints(numberOfPoints, 0);
		}

		public List<Vector2> GetHorizontalDistributedPoints(int numberOfPoints, float yScatter)
		{
			List<Vector2> retVal = new List<Vector2>();
			Bounds bounds = Bounds;
			// Width is split into n+1 gaps so the points stay off both edges. For width 10 and 4
			// points, x lands at min+2, min+4, min+6 and min+8. Zero points give an empty list.
			int spaces = numberOfPoints + 1;

			float distance = bounds.size.x / spaces;

			for (int i = 1; i < spaces; i++)
			{
				// Each point gets its own vertical offset between -yScatter and yScatter.
				float offset = UnityEngine.Random.Range(-yScatter, yScatter);

				Vector2 point = new Vector2(bounds.min.x + (distance * i), bounds.center.y + offset);
				retVal.Add(point);
			}

			return retVal;
		}

		public List<Vector2> GetLeftHorizontalDistributedPoints(int numberOfPoints, float yScatter)
		{
			List<Vector2> retVal = new List<Vector2>();
			Bounds bounds = Bounds;
			// Width is always cut into quarters, so more than 4 points run past the right edge.
			int spaces = 4;

			float distance = bounds.size.x / spaces;

			// With 2 points and width 8, x lands at min+2 and min+4, packing points toward the
			// left.
			for (int i = 1; i < numberOfPoints + 1; i++)
			{
				float offset = UnityEngine.Random.Range(-yScatter, yScatter);

				Vector2 point = new Vector2(bounds.min.x + (distance * i), bounds.center.y + offset);
				retVal.Add(point);
			}

			return retVal;
		}
	}
}
