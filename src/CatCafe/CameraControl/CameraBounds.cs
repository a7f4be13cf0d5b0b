/*
 * A WorldBounds subtype with no additions; CameraController is given one to clamp its target
 * points.
 */
using CatCafe.Behaviours;

namespace CatCafe.CameraControl
{
	public class CameraBounds : WorldBounds
	{
	}
}
