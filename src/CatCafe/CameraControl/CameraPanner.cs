/*
 * Turns pointer drags on this object into camera pans. Each drag event sends the world-space
 * movement since the last event to CameraController.PanByVector, and the end of a drag calls
 * Release.
 */
using CatCafe.Behaviours;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CatCafe.CameraControl
{
	public class CameraPanner : InteractableBehaviour
	{
		/// <summary>
		/// Set by CameraController in its Start, so drags before then have no controller to call.
		/// </summary>
		[HideInInspector] private CameraController _cameraController;
		private Vector2 _cameraDragLastPoint;

		public void SetCameraController(CameraController cameraController)
		{
			_cameraController = cameraController;
		}

		public override void OnTapStart(PointerEventData data)
		{
			_cameraDragLastPoint = data.position;
		}

		public override void OnDrag(PointerEventData data)
		{
			// Previous minus current is used so the camera moves against the finger, which makes
			// the scene appear to follow it.
			Vector2 deltaVector = Camera.main.ScreenToWorldPoint(_cameraDragLastPoint) - Camera.main.ScreenToWorldPoint(data.position);

			_cameraController.PanByVector(deltaVector);
			// The stored point advances on every event, so each delta covers only the latest
			// movement.
			_cameraDragLastPoint = data.position;
		}

		public override void OnEndDrag(PointerEventData data)
		{
			_cameraController.Release();
		}

		public void GrabInProgressDrag(PointerEventData data)
		{
			OnTapStart(data);
			// Setting pointerDrag sends the rest of an ongoing drag to this object, with
			// OnTapStart first setting the starting point.
			data.pointerDrag = gameObject;
		}
	}
}
