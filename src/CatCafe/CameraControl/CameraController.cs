using System.Collections;
using CatCafe.Managers;
using UnityEngine;
using Zenject;

namespace CatCafe.CameraControl
{
	/// <summary>
	/// Smoothly moves the camera toward a target point held within CameraBounds, with optional
	/// rubber-band overshoot at the edges.
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		public float CameraZLock = -10f;
		public float Damping = 0.05f;
		public float DefaultCameraSize = 5f;
		public float TallCameraSize = 5.8f;
		public bool LockCamera = false;

		public bool CameraStretchy = false;
		public float EdgeStretchDistance = 2f;

		private CameraPanner _cameraPanner;

		private Vector2 _cameraSize;
		
		private CameraBounds _cameraBounds;
		
		private Vector2 _targetPoint;
		private Vector2 _currentPoint;
		private Vector2 _currentVelocity;

		private bool _onlyHorizontal = true;

		private DeviceManager _deviceManager;
		
		[Inject]
		public void Initialise(CameraBounds cameraBounds, DeviceManager deviceManager)
		{
			_cameraBounds = cameraBounds;
			_deviceManager = deviceManager;
		}

		private void Start()
		{
			if (_deviceManager.IsTallScreen)
			{
				Camera.main.orthographicSize = TallCameraSize;
			}
			else
			{
				Camera.main.orthographicSize = DefaultCameraSize;
			}

			float orthoHeight = Camera.main.orthographicSize;
			// Half-width from half-height and aspect: size 5 on 1920x1080 gives about 8.89.
			float orthoWidth = orthoHeight * Screen.width / Screen.height;

			_cameraSize = new Vector2(orthoWidth, orthoHeight);

			_cameraPanner = GetComponentInChildren<CameraPanner>();
			_cameraPanner.SetCameraController(this);

			// Starts the update loop unless locked; calling SetCameraLocked(false) twice runs two
			// loops at once.
			SetCameraLocked(LockCamera);
		}


		public Vector2 GetCameraSize()
		{
			return _cameraSize;
		}

		public void SetCameraLocked(bool locked)
		{
			if (locked)
			{
				// Stops every coroutine on this component, not only the update loop.
				StopAllCoroutines();
			}
			else
			{
				StartCoroutine(UpdateCamera());
			}
		}

		public void PanToPoint(Vector2 targetPoint)
		{
			_targetPoint = _cameraBounds.GetClosestInBoundsPoint(targetPoint, _cameraSize);
		}

		public void PanByVector(Vector2 deltaVector)
		{
			if (CameraStretchy)
			{
				if (_onlyHorizontal)
				{
					// Stretchy panning moves only horizontally while _onlyHorizontal is set.
					deltaVector.y = 0f;
				}
				// first get what the delta would be if we continued unbounded
				Vector2 unboundedPoint = _targetPoint + deltaVector;

				// need it limited by our actual edges, so we can see if we are overruning
				Vector2 boundPoint = _cameraBounds.GetClosestInBoundsPoint(unboundedPoint, _cameraSize);

				// now do the overhang calcs
				Vector2 overhang = boundPoint - unboundedPoint;
				float magnitude = overhang.magnitude;
				Debug.DrawLine(boundPoint, unboundedPoint, Color.yellow, 0.3f);

				// stretch is now EdgeStretchDistance in the opposite direction
				Vector2 stretchDelta = Vector2.right * EdgeStretchDistance;
				// if need bounding in the other direction, reverse this
				if (unboundedPoint.x < boundPoint.x)
				{
					// Stretch points back toward the side that was overrun.
					stretchDelta *= -1;
				}

				// if the stretch is large, dont complete the movement
				// simply snap back
				if (magnitude > EdgeStretchDistance)
				{
					_targetPoint = boundPoint + stretchDelta;
				}
				else
				{
					// this gives us the extra movement we want
					_targetPoint = _targetPoint + deltaVector;
				}
			}
			else
			{
				// old code, camera is bounded always, and abut delta moves.
				_targetPoint = _cameraBounds.GetClosestInBoundsPoint(_targetPoint + deltaVector, _cameraSize);
			}
		}

		public void Release()
		{
			// Pulls a stretched target back inside the bounds once the drag ends.
			_targetPoint = _cameraBounds.GetClosestInBoundsPoint(_targetPoint, _cameraSize);
		}

		private IEnumerator UpdateCamera()
		{
			while (true)
			{
				_currentPoint = transform.position;
				Vector2 nextPoint;
				if (CameraStretchy)
				{
					nextPoint = Vector2.SmoothDamp(_currentPoint, _targetPoint, ref _currentVelocity, Damping, float.PositiveInfinity, Time.deltaTime);
				}
				else
				{
					// Bounds are enforced on each step here, so the camera never leaves them in
					// this mode.
					nextPoint = _cameraBounds.GetClosestInBoundsPoint(
						Vector2.SmoothDamp(_currentPoint, _targetPoint, ref _currentVelocity, Damping, float.PositiveInfinity, Time.deltaTime),
						_cameraSize);
				}

				Debug.DrawLine(_currentPoint, _targetPoint, Color.blue, 0.3f);
				Debug.DrawLine(_currentPoint, nextPoint, Color.red, 0.3f);

				// Z is pinned so the camera stays in front of the 2D scene.
				transform.position = new Vector3(nextPoint.x, nextPoint.y, CameraZLock);
				yield return null;
			}
		}
	}
}
