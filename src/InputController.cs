/*
 * Moves the camera rig each frame with the arrow keys or when the mouse nears a screen edge. The
 * rig speeds up while it moves and is clamped so the view stays inside the background. It also
 * toggles the bridge constructor with C and the building spawner with B; both start disabled.
 * Bounds come from BackgroundController, read in Start after its Awake has cached them.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
	[SerializeField]
	private float _initialCameraSpeed = 10;

	[SerializeField]
	private float _cameraAcceleration = 5;

	[SerializeField]
	private float _maxCameraSpeed = 20;

	/// <summary>
	/// These record whether each source moved last frame, so the frame where movement starts can be
	/// detected.
	/// </summary>
	private bool _arrowMovement;
	private bool _mouseMovement;

	private BackgroundController _backgroundController;

	private BridgeConstructor _bridgeConstructor;

	private BuildingSpawner _buildingSpawner;

	private int _screenHeight;
	private int _screenWidth;

	private float _leftBound;
	private float _rightBound;
	private float _bottomBound;
	private float _topBound;

	private Camera _camera;

	private float _camVerOffset;
	private float _camHorOffset;

	private float _cameraSpeed = 10;

	private InputTypes _inputType = InputTypes.None;

	private enum InputTypes
	{
		Arrow,
		Mouse,
		None
	}

	private void Start()
	{
		_bridgeConstructor = GetComponent<BridgeConstructor>();
		_buildingSpawner = GetComponent<BuildingSpawner>();

		_bridgeConstructor.enabled = false;
		_buildingSpawner.enabled = false;

		_backgroundController = FindObjectOfType<BackgroundController>();

		_screenHeight = Screen.height;
		_screenWidth = Screen.width;

		_camera = GetComponentInChildren<Camera>();
		_camVerOffset = _camera.orthographicSize;
		// This is the half-width of the orthographic view, the half-height times the aspect ratio:
		// size 5 at 1920x1080 gives about 8.89.
		_camHorOffset = (_camVerOffset * _screenWidth) / _screenHeight;

		_leftBound = _backgroundController.LeftBound;
		_rightBound = _backgroundController.RightBound;
		_bottomBound = _backgroundController.BottomBound;
		_topBound = _backgroundController.TopBound;
	}

	private void Update()
	{
		BridgeConstructorToggle();
		BuildingSpawnerToggle();
		CheckCameraZoomDifferences();
		CameraMovement();
	}

	private void BridgeConstructorToggle()
	{
		if (!Input.GetKeyDown(KeyCode.C))
		{
			return;
		}

		_bridgeConstructor.enabled = !_bridgeConstructor.enabled;
	}

	private void BuildingSpawnerToggle()
	{
		if (!Input.GetKeyDown(KeyCode.B))
		{
			return;
		}

		_buildingSpawner.enabled = !_buildingSpawner.enabled;
	}

	private void CheckCameraZoomDifferences()
	{
		if (Mathf.Approximately(_camera.orthographicSize, _camHorOffset))
		{
			return;
		}

		// Both half extents are refreshed from the current orthographic size, so the clamp below
		// follows zoom changes.
		_camVerOffset = _camera.orthographicSize;
		_camHorOffset = (_camVerOffset * _screenWidth) / _screenHeight;
	}

	private void CameraMovement()
	{
		float horMove = Input.GetAxis("Horizontal");
		float verMove = Input.GetAxis("Vertical");
		// This is edge scrolling within 10 pixels of the border. At mouse x 3, the first clamp
		// gives -7, the second gives 0, Furthest picks -7 and the result is -0.7. Anywhere between
		// the margins it yields 0, and it is capped at plus or minus 1.
		float moveX = Furthest(Mathf.Clamp(Input.mousePosition.x - 10, -10, 0), Mathf.Clamp(Input.mousePosition.x - (_screenWidth - 10), 0, 10), 0) * 0.1f;
		float moveY = Furthest(Mathf.Clamp(Input.mousePosition.y - 10, -10, 0), Mathf.Clamp(Input.mousePosition.y - (_screenHeight - 10), 0, 10), 0) * 0.1f;

		// The source that started most recently moves the camera while both are active; the speed
		// goes back to the initial speed only when neither moves.
		if (!Mathf.Approximately(moveX, 0) || !Mathf.Approximately(moveY, 0))
		{
			if (!_mouseMovement)
			{
				_mouseMovement = true;
				_inputType = InputTypes.Mouse;
			}
		}
		else
		{
			_mouseMovement = false;
			_inputType = _arrowMovement ? InputTypes.Arrow : InputTypes.None;
		}

		if (!Mathf.Approximately(horMove, 0) || !Mathf.Approximately(verMove, 0))
		{
			if (!_arrowMovement)
			{
				_arrowMovement = true;
				_inputType = InputTypes.Arrow;
			}
		}
		else
		{
			_arrowMovement = false;
			_inputType = _mouseMovement ? InputTypes.Mouse : InputTypes.None;
		}

		// If both sources start on the same frame, arrows win, because their check runs second.
		switch (_inputType)
		{
			case InputTypes.None:
				break;
			case InputTypes.Arrow:
				transform.Translate(new Vector3(horMove, verMove, 0) * (_cameraSpeed * Time.deltaTime));
				break;
			case InputTypes.Mouse:
				transform.Translate(new Vector3(moveX, moveY, 0) * (_cameraSpeed * Time.deltaTime));
				break;
		}

		if (_inputType != InputTypes.None)
		{
			// Speed grows from the initial value while moving: with 10, an acceleration of 5 and a
			// maximum of 20, it reaches 20 after two seconds.
			_cameraSpeed = Mathf.Clamp(_cameraSpeed + Time.deltaTime * _cameraAcceleration, _initialCameraSpeed, _maxCameraSpeed);
		}
		else
		{
			_cameraSpeed = _initialCameraSpeed;
		}
		
		Vector3 newPosition = transform.position;
		// The rig's centre is kept at least half a view from each background edge: with edges at
		// -20 and 20 and a half-width of 8.89, x stays within about -11.11 to 11.11.
		newPosition.x = Mathf.Clamp(newPosition.x, _leftBound + _camHorOffset, _rightBound - _camHorOffset);
		newPosition.y = Mathf.Clamp(newPosition.y, _bottomBound + _camVerOffset, _topBound - _camVerOffset);
		transform.position = newPosition;
	}

	/// <summary>
	/// Returns whichever value lies farther from point, and b on a tie; in the edge-scroll code,
	/// this picks the nonzero clamp.
	/// </summary>
	private static float Furthest(float a, float b, float point = 0)
	{
		return Mathf.Abs(a - point) > Mathf.Abs(b - point) ? a : b;
	}
}
