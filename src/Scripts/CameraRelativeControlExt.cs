/*
 * Rotates a camera pivot from an on-screen joystick or the arrow keys, with yaw around world up
 * and pitch around the pivot's local axis, both scaled by rotationSpeed and frame time.
 * ResetCamera restores the main camera's field of view and a given orientation.
 */
using UnityEngine;

public class CameraRelativeControlExt : MonoBehaviour {

	public JoystickCircle joystickSingle;

	// The camera we drag rotations using the joystick
	public Transform cameraPivot;
	
	public bool moving;
	
	// The rotation speed
	public Vector2 rotationSpeed	=	new Vector2 (180, 220f);
	
	
	public void Start()
	{
		// Start replaces the field's initial and inspector value, so Update uses 35 for yaw and
		// 5.5 for pitch.
		rotationSpeed = new Vector2 (35f, 5.5f);
	}

	// We will control camera stuff base on input
	public void Update () {
		if(SnapView.isSnapView)
			return;

		if(Input.touchCount > 1)
			return;

		if(!this.joystickSingle.isResetPreviously && this.joystickSingle.lastFingerId != -1 && !GameGUI.gamePaused)
		{
			// Once a held touch passes the threshold, moving keeps the rotation going without
			// rechecking the time until the finger resets.
			if(this.moving || Time.time - this.joystickSingle.moveTapTime > this.joystickSingle.movementTheshold)
			{
				this.moving = true;
				// An angle of 0 gives (0, 1), so the pivot only pitches; at 0.02 s per frame the
				// pitch step is 5.5 × 0.044 × -5 ≈ -1.2 degrees.
				Vector2 moveVector = new Vector2( Mathf.Sin( this.joystickSingle.outputAngleRad ), Mathf.Cos( this.joystickSingle.outputAngleRad ) );
				moveVector.x *= this.rotationSpeed.x;
				moveVector.y *= this.rotationSpeed.y;
				moveVector *= Time.deltaTime * 2.2f;
				this.cameraPivot.Rotate(0.0f, moveVector.x, 0.0f, Space.World );
				this.cameraPivot.Rotate (moveVector.y * -5f, 0.0f, 0.0f );
			}
		}

		else if (this.moving) {
			this.moving = false;
		}
		
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			this.cameraPivot.Rotate(0.0f,-this.rotationSpeed.x*(Time.deltaTime*2.2f), 0.0f, Space.World );
		}
		else if (Input.GetKey(KeyCode.RightArrow))
		{
			this.cameraPivot.Rotate(0.0f, this.rotationSpeed.x*(Time.deltaTime*2.2f), 0.0f, Space.World );
		}
		
		if(Input.GetKey(KeyCode.UpArrow))
		{
			this.cameraPivot.Rotate (this.rotationSpeed.y*(Time.deltaTime*2.2f)*-5f, 0.0f, 0.0f );
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			this.cameraPivot.Rotate (-this.rotationSpeed.y*(Time.deltaTime*2.2f)*-5f,0.0f, 0.0f );
		}
	}
	
	public void ResetCamera(Vector3 cameraPivotRot)
	{
		Camera.main.fieldOfView = GameGUI.originalFOV;
		this.cameraPivot.Rotate(0.0f, 0.0f, 0.0f, Space.World );
		this.cameraPivot.rotation = Quaternion.Euler(cameraPivotRot.x, cameraPivotRot.y, cameraPivotRot.z);
	}
}
