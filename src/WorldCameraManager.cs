/*
 * Positions the world camera on each LateUpdate. It starts from CameraTarget's position and clamps
 * it so the scene bounds from WorldCameraSceneSetup reach the screen edges. It then adds the
 * position effect, shake and random movement offsets and takes the shake's rotation. The
 * orthographic size is a base size plus a zoom size, and setting either one pushes the total to
 * the camera. Blur is switched on or off on either the world or the UI camera.
 */
using UnityEngine;
using Thinksquirrel.CShake;

public class WorldCameraManager : SingletonMonoBehaviour<WorldCameraManager>
{
	// Public.
	public Camera UICameraRef = null;
	public Camera CameraRef = null;
	public TransparencySortMode TransparencySorting;
	public CameraShake ShakeEffect = null;

	private float DefaultOrhothgraphicSize = 0;

	public enum BlurLayer
	{
		WorldBlur,
		UIAndWorldBlur,
	}

	private float _currentOrhographicSize = 0;
	/// <summary>
	/// Writing either this or the zoom size recomputes the camera's size as their sum. A base of 5
	/// with a zoom of -1 gives 4.
	/// </summary>
	public float CurrentOrthographicSize
	{
		get
		{
			return _currentOrhographicSize;
		}

		set
		{
			_currentOrhographicSize = value;
			CameraRef.orthographicSize = TotalOrthographicSize;
		}
	}

	private float _zoomOrthographicSize = 0;
	public float ZoomOrthographicSize
	{
		get
		{
			return _zoomOrthographicSize;
		}

		set
		{
			_zoomOrthographicSize = value;
			CameraRef.orthographicSize = TotalOrthographicSize;
		}
	}

	public float TotalOrthographicSize
	{
		get
		{
			return CurrentOrthographicSize + ZoomOrthographicSize;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		_currentOrhographicSize = CameraRef.orthographicSize;
		CameraRef.transparencySortMode = TransparencySorting;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ApplyAllValues()
	{
		// Get target position
		CameraRef.transform.position = CameraTarget.Instance.transform.position;
		// Rotation is reset before clamping so the screen-space tests in ClampSceneView see an
		// unrotated view. The shake rotation is applied only afterwards.
		CameraRef.transform.rotation = Quaternion.identity;

		ClampSceneView();

		Vector3 cameraPos = CameraRef.transform.position;

		CameraRef.transform.position = Vector3.zero;
		CameraRef.transform.rotation = ShakeEffect.transform.rotation;
		CameraRef.transform.position = cameraPos;
		// These offsets are added after the clamp, so effects can carry the view past the scene
		// bounds.
		CameraRef.transform.position += CameraPositionEffect.Instance.transform.position;
		CameraRef.transform.position += ShakeEffect.transform.position;
		CameraRef.transform.position += CameraRandomMovementAnimation.Instance.transform.position;
	}

	void LateUpdate()
	{
		ApplyAllValues();
	}

	public void EnableBlur( BlurLayer layer = BlurLayer.WorldBlur )
	{
		if ( layer == BlurLayer.WorldBlur )
		{
			CameraRef.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
		}
		else if ( layer == BlurLayer.UIAndWorldBlur )
		{
			// This value changes only the UI camera's blur; the world camera's blur keeps its
			// current state.
			UICameraRef.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
		}
	}

	public void DisableBlur( BlurLayer layer = BlurLayer.WorldBlur )
	{
		if ( layer == BlurLayer.WorldBlur )
		{
			CameraRef.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
		}
		else if ( layer == BlurLayer.UIAndWorldBlur )
		{
			UICameraRef.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
		}
	}

	public void ClampSceneView()
	{
		WorldCameraSceneSetup sceneSetup = SingletonMonoBehaviour<WorldCameraSceneSetup>.Instance;
		if ( sceneSetup == null )
		{
			return;
		}

		Vector3 anchorPosition = CameraRef.transform.position;

		if ( sceneSetup.TopLeftBounds != null )
		{
			Vector3 screenSpaceAnchorPosition = CameraRef.WorldToScreenPoint( sceneSetup.TopLeftBounds.transform.position );
			// A left bound at or to the right of the screen's left edge is visible, so the camera
			// moves right by the gap. With the bound at world x -10 and the left edge at -12, x
			// increases by 2.
			if ( screenSpaceAnchorPosition.x >= 0 )
			{
				screenSpaceAnchorPosition.x = 0;
				Vector3 clampedAnchorPosition = CameraRef.ScreenToWorldPoint( screenSpaceAnchorPosition );
				anchorPosition.x += sceneSetup.TopLeftBounds.transform.position.x - clampedAnchorPosition.x;
			}
			// Screen y grows upward, so a top bound at or below the top edge moves the camera down
			// by the gap between that edge and the bound.
			if ( screenSpaceAnchorPosition.y <= Screen.height )
			{
				screenSpaceAnchorPosition.y = Screen.height;
				Vector3 clampedAnchorPosition = CameraRef.ScreenToWorldPoint( screenSpaceAnchorPosition );
				anchorPosition.y -= clampedAnchorPosition.y - sceneSetup.TopLeftBounds.transform.position.y;
			}
		}

		if ( sceneSetup.BottomRightBounds != null )
		{
			Vector3 screenSpaceAnchorPosition = CameraRef.WorldToScreenPoint( sceneSetup.BottomRightBounds.transform.position );
			if ( screenSpaceAnchorPosition.x <= Screen.width )
			{
				screenSpaceAnchorPosition.x = Screen.width;
				Vector3 clampedAnchorPosition = CameraRef.ScreenToWorldPoint( screenSpaceAnchorPosition );
				anchorPosition.x -= clampedAnchorPosition.x - sceneSetup.BottomRightBounds.transform.position.x;
			}
			if ( screenSpaceAnchorPosition.y >= 0 )
			{
				screenSpaceAnchorPosition.y = 0;
				Vector3 clampedAnchorPosition = CameraRef.ScreenToWorldPoint( screenSpaceAnchorPosition );
				anchorPosition.y += sceneSetup.BottomRightBounds.transform.position.y - clampedAnchorPosition.y;
			}
		}

		// Both corner shifts are measured from the unmoved camera and summed. When the view is
		// wider than the bounds, the two opposing shifts add together.
		CameraRef.transform.position = anchorPosition;
	}

	[ContextMenu( "Test Shake" )]
	public void TestShake()
	{
		// The type is fixed at 1, so the branch below always zeroes the z rotation and the x and y
		// position amounts.
		var selectedCamShakeType = 1;

		bool m_MultiShake = true;

		Vector3 rot = Vector3.one;

		Vector3 pos = new Vector3( 0.2f, 0.05f, 1 );

		if ( selectedCamShakeType != 0 )
		{
			rot.z = 0;
			pos.x = 0;
			pos.y = 0;
		}

		ShakeEffect.Shake( ShakeEffect.shakeType, 5, rot, pos, 0.25f, 50, 0.2f, 1, true, () => { m_MultiShake = false; } );
	}
}
