/*
 * Animates a zoom offset for the world camera through four states. Setting a settled state snaps
 * the zoom distance to its target. Setting a moving state records the starting distance and the
 * unscaled time, and Update then interpolates toward the target until it is reached. The distance
 * is written to WorldCameraManager as a negative zoom size, so a larger distance shrinks the
 * orthographic size.
 */
using UnityEngine;

public class WorldCameraZoomEffect : SingletonMonoBehaviour<WorldCameraZoomEffect>
{
	public enum StateId
	{
		ZoomedIn,
		ZoomingIn,
		ZoomedOut,
		ZoomingOut,
	}

	private StateId _state = StateId.ZoomedIn;
	public StateId State
	{
		get
		{
			return _state;
		}

		set
		{
			_state = value;

			if ( _state == StateId.ZoomedIn )
			{
				CurrentZoomDistance = ZoomInDistance;
				ApplyZoomDistance();
			}
			else if ( _state == StateId.ZoomedOut )
			{
				CurrentZoomDistance = ZoomOutDistance;
				ApplyZoomDistance();
			}
			else if ( _state == StateId.ZoomingIn || _state == StateId.ZoomingOut )
			{
				ZoomAmountAtTimeStarted = CurrentZoomDistance;
				// Unscaled time keeps the zoom running while Time.timeScale is 0.
				TimeZoomStarted = Time.unscaledTime;
				ApplyZoomDistance();
			}
		}
	}

	public StateId InitialState = StateId.ZoomedIn;
	public float ZoomInDistance = 0;
	public float ZoomOutDistance = 0;
	public InterpolationTypeId ZoomInInterpolationStyle = InterpolationTypeId.SineEaseInOut;
	public InterpolationTypeId ZoomOutInterpolationStyle = InterpolationTypeId.SineEaseOut;

	public float ZoomInSpeed = 2.0f;
	public float ZoomOutSpeed = 2.0f;

	private float CurrentZoomDistance = 1.0f;
	private float TimeZoomStarted = 0;
	private float ZoomAmountAtTimeStarted = 0;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		State = InitialState;
	}

	[ContextMenu( "Zoom In" )]
	public void ZoomIn()
	{
		State = StateId.ZoomingIn;
	}

	[ContextMenu( "Zoom Out" )]
	public void ZoomOut()
	{
		State = StateId.ZoomingOut;
	}

	private void Update()
	{
		switch ( State )
		{
			case StateId.ZoomingOut:
			{
				// Duration is the inverse of speed, so a speed of 2 gives 0.5 seconds.
				float interpolationDuration = 1.0f / ZoomOutSpeed;
				CurrentZoomDistance = Interpolations.GetValue( ZoomAmountAtTimeStarted, ZoomOutDistance, ZoomOutInterpolationStyle, TimeZoomStarted, interpolationDuration );

				// Zooming out moves toward a smaller distance, so this state settles once the
				// value reaches or drops below ZoomOutDistance. Zooming in settles at or above
				// ZoomInDistance.
				if ( CurrentZoomDistance <= ZoomOutDistance )
				{
					State = StateId.ZoomedOut;
				}
				else
				{
					ApplyZoomDistance();
				}

				break;
			}

			case StateId.ZoomingIn:
			{
				float interpolationDuration = 1.0f / ZoomInSpeed;
				CurrentZoomDistance = Interpolations.GetValue( ZoomAmountAtTimeStarted, ZoomInDistance, ZoomInInterpolationStyle, TimeZoomStarted, interpolationDuration );

				if ( CurrentZoomDistance >= ZoomInDistance )
				{
					State = StateId.ZoomedIn;
				}
				else
				{
					ApplyZoomDistance();
				}

				break;
			}

			default:

				break;
		}
	}

	private void ApplyZoomDistance()
	{
		WorldCameraManager.Instance.ZoomOrthographicSize = -CurrentZoomDistance;
	}
}
