/*
 * Turns mouse or touch input inside a screen rectangle into a virtual thumbstick whose outputs are
 * an angle in radians and a force from 0 to 1. Update hands the frame to TouchControlForJoystick
 * when any touch exists, and otherwise reads mouse button 0. Both paths capture one pointer in
 * lastFingerId, place the thumb area at the first press with showThumbArea, then feed later
 * positions to showThumbFinger, which computes the outputs and moves the finger texture. Releasing
 * or leaving the pointer calls Reset, which zeroes the outputs, slides the finger back and fades
 * the textures. A quick second press inside the area resets the camera instead.
 */
using UnityEngine;
using System.Collections;

public class JoystickCircle : MonoBehaviour{

	// ExtendedContent
	public CameraRelativeControlExt cameraControl;
	/// <summary>
	/// Applied to Camera.main only by ResetFieldOfView; the double-tap path calls ResetCamera
	/// alone.
	/// </summary>
	public float cameraFOV = 73.0f;
	public Vector3 cameraPivotRot = new Vector3 (0, 0, 0);
	// End of Extended Content

	//===============================================================================
	//                                  Private Varilables For Calculation
	//===============================================================================
	// Calcuated variables =====
	private float radiusThumbArea;	// Actual radius calculated from the screen width
	
	/// <summary>
	/// Center of the thumb area in screen pixels; every finger displacement and the output angle
	/// are measured from it. Start derives it from the texture's viewport position, and
	/// showThumbArea replaces it with the press point.
	/// </summary>
	private Vector2 positionInitialThumbArea;
	
	// Input variables =========
	private Component[] thumbComponents;
	/// <summary>
	/// Area and finger are picked by index from GetComponentsInChildren in Start, so the first
	/// GUITexture found is the area and the second is the finger.
	/// </summary>
	private GUITexture guiThumbArea;
	private GUITexture guiThumbFinger;
	private GUITexture guiExit;
	private Transform transformThumbArea;
	private Transform transformThumbFinger;
	
	/// <summary>
	/// Pixel offset subtracted from input positions before they are drawn or measured, derived in
	/// Start from touchOffsetRatio times the screen size.
	/// </summary>
	private Vector2 touchOffset;
	
	/// <summary>
	/// Screen rectangle in pixels where a press can capture the joystick; recomputed from
	/// areaAvailableRatio when the screen size changes.
	/// </summary>
	private Rect areaAvailable;
	
	/// <summary>
	/// Alpha values read before Start hides the textures; each fade-in returns its texture to these
	/// values.
	/// </summary>
	private float alphaInitialThumbArea;
	private float alphaInitialThumbFinger;

	private Touch touch;
	private Vector2 touchPositionFinger;
	private bool isHitOnRect = false;
	/// <summary>
	/// Set on each frame the captured pointer is seen; in the touch path, false after the loop
	/// means no touch belongs to the joystick and it resets.
	/// </summary>
	private bool hasTouchOnButton = false;

	/// <summary>
	/// Screen size last handled by Update; a mismatch triggers ResizeJoystickArea, then the new
	/// width and height are stored so the resize runs once per change.
	/// </summary>
	private Resolution startResolution;

	//===============================================================================
	//                                  Public Varilables For Inspector
	//===============================================================================	
	// Appearance condition
	public bool isThumbAreaAlwaysVisible = false;
	public bool isThumbFingerAlwaysVisible = false;
	// Position ratio
	public bool isDynamicLocation = true;

	/// <summary>
	/// Radius as a fraction of screen width; zero or less makes Start fall back to half the area
	/// texture's width.
	/// </summary>
	public float radiusThumbAreaRatio = 0;
	public Vector2 touchOffsetRatio = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// Only x and y survive Start, which forces width and height to 1, so the area spans a full
	/// screen width and height from (x, y).
	/// </summary>
	public Rect areaAvailableRatio = new Rect(0.0f, 0.0f, 0.15f, 0.15f);
	
	// Fading time
	public float timeFadeInThumbArea = 0.4f;
	public float timeFadeOutThumbArea = 0.4f;
	public float timeFadeInThumbFinger = 0.4f;
	public float timeFadeOutThumbFinger = 0.4f;
	public float timeReturnBackOrigin = 0.2f;
	
	// Control tracking variable
	public int lastFingerId = -1;
	/// <summary>
	/// Keeps Reset from running on every idle frame: set after a reset and cleared while input is
	/// present.
	/// </summary>
	public bool isResetPreviously = true;

	// Double tap tracking variable
	public float lastTapTime = -1.0f;
	public float moveTapTime = -1.0f;
	/// <summary>
	/// tapTime and lastTapTime hold the two latest presses that landed in the area with nothing
	/// captured; their gap decides a double tap.
	/// </summary>
	public float tapTime = -1.0f;
	/// <summary>
	/// Overwritten to 0.3 seconds in Start.
	/// </summary>
	public float doubleTapTheshold = 0.15f;
	public float movementTheshold = 0.2f;

	// Force Output Type
	public enum OutputForceType{Linear,Cubic,Exponential};
	public OutputForceType forceOutputType = OutputForceType.Linear;
	
	//===============================================================================
	//                                  Output Results
	//===============================================================================	
	public float outputAngleRad = 0.0f;
	/// <summary>
	/// 0 at the center and 1 at or beyond radiusThumbArea, shaped by forceOutputType in between.
	/// </summary>
	public float outputForce = 0.0f;

	//===============================================================================
	//                               Definition Of Functions
	//===============================================================================
	// ==================== For Initialization===================
	// Init
	public void Start(){
		// Initialize
		isDynamicLocation = true;
		// Start overrides these inspector values, so the thumb area always follows the press and
		// both textures start hidden.
		isThumbAreaAlwaysVisible = false;
		isThumbFingerAlwaysVisible = false;
		
		// Width and height become the whole screen; the inspector x and y are kept.
		areaAvailableRatio.width = 1.0f; 
		areaAvailableRatio.height = 1.0f; 
		
		// ExtendedContent
		doubleTapTheshold = 0.3f;
		
		// First setup GUI Texture
		thumbComponents = GetComponentsInChildren(typeof(GUITexture));
		
		// Throws if fewer than two GUITextures exist under this object.
		guiThumbArea = (GUITexture)thumbComponents[0];
		guiThumbFinger = (GUITexture)thumbComponents[1];
		
		// Read before the alpha is zeroed below, so these are the authored opacities.
		alphaInitialThumbArea = guiThumbArea.color.a;
		alphaInitialThumbFinger = guiThumbFinger.color.a;
		
		Debug.Log("alphaInitialThumbArea: " + alphaInitialThumbArea);
		Debug.Log("alphaInitialThumbFinger: " + alphaInitialThumbFinger);
		
		transformThumbArea = guiThumbArea.transform;
		transformThumbFinger = guiThumbFinger.transform;
		
		// Setup Available Defined Area
		areaAvailable.x = areaAvailableRatio.x * Screen.width;
		areaAvailable.y = areaAvailableRatio.y * Screen.height;
		areaAvailable.width = areaAvailableRatio.width * Screen.width;
		areaAvailable.height = areaAvailableRatio.height * Screen.height;
		
		// Setup touch offset
		touchOffset = new Vector2 (touchOffsetRatio.x * Screen.width,
		                                   touchOffsetRatio.y * Screen.height);
		
		// Setup the radius 
		radiusThumbArea = radiusThumbAreaRatio * Screen.width;
		// Fallback uses the area texture's viewport scale: localScale.x of 0.2 on a
		// 1000-pixel-wide screen gives a radius of 100 pixels.
		if(radiusThumbArea <=0){
			radiusThumbArea = transformThumbArea.localScale.x * Screen.width / 2;
		}
		// GUITexture positions are viewport fractions; multiplying by screen size gives pixels, so
		// (0.1, 0.2) on 1000x600 becomes (100, 120).
		positionInitialThumbArea = new Vector2 (transformThumbArea.position.x * Screen.width,
		                                   transformThumbArea.position.y * Screen.height);
		
		// Setup thumb area while non appearing
		if(!isThumbAreaAlwaysVisible){
			guiThumbArea.color = new Color (guiThumbArea.color.r, guiThumbArea.color.g, guiThumbArea.color.b, 0.0f);
		}
		if(!isThumbFingerAlwaysVisible){
			guiThumbFinger.color = new Color (guiThumbFinger.color.r, guiThumbFinger.color.g, guiThumbFinger.color.b, 0.0f);
		}
		
		startResolution = Screen.currentResolution;
		
	}
	
	// Resize Joystick Circle Area with Screen
	public void ResizeJoystickArea(){
		// Resize Available Area
		areaAvailable.x = areaAvailableRatio.x * Screen.width;
		// Only the area rectangle follows the new size; touchOffset and radiusThumbArea keep the
		// values computed in Start.
		areaAvailable.y = areaAvailableRatio.y * Screen.height;
		areaAvailable.width = areaAvailableRatio.width * Screen.width;
		areaAvailable.height = areaAvailableRatio.height * Screen.height;
	}
	
	//================== For Return Value And Display===============
	// destroy thumb after time
	private void Disable(){
		this.gameObject.SetActive (false);
	}
	
	// reset thumb
	private void Reset(){
		// ExtendedContent
		StartCoroutine(ReturnBackThumbFingerToOrigin(timeReturnBackOrigin));
		
		
		// Outputs drop to zero at once, even though the finger texture takes timeReturnBackOrigin
		// seconds to slide back.
		outputForce = 0.0f;
		outputAngleRad = 0.0f;
		
		// Releases the captured pointer so the next press inside the area can capture again.
		lastFingerId = -1;
		
		if(!isThumbAreaAlwaysVisible){
			// destroy GUI
			StartCoroutine(FadeOutCoroutine(guiThumbArea, timeFadeOutThumbArea, 0.0f));
		}
		
		if(!isThumbFingerAlwaysVisible){
			// destroy GUI
			StartCoroutine(FadeOutCoroutine(guiThumbFinger, timeFadeOutThumbFinger, 0.0f));
		}
	}

	// reset thumb finger to original
	private IEnumerator ReturnBackThumbFingerToOrigin(float timeToReturnBack){
		// Starts from the current inset and interpolates it toward (0, 0), the area center,
		// keeping width and height.
		float initialPositionX = guiThumbFinger.pixelInset.x;
		float initialPositionY = guiThumbFinger.pixelInset.y;
		
		float time = 0.0f;
		while(time <= timeToReturnBack){
			time += Time.deltaTime;
			
			// Clamped so the last step lands exactly on (0, 0) even when the accumulated deltaTime
			// overshoots the duration.
			float timePercent = Mathf.Clamp(time/timeToReturnBack,0,1);
			
			guiThumbFinger.pixelInset = new Rect(initialPositionX + (-initialPositionX) * timePercent,
			                                   initialPositionY + (-initialPositionY) * timePercent,
			                                   guiThumbFinger.pixelInset.width, 
			                                   guiThumbFinger.pixelInset.height);
			
			// Waits at least 0.01 s per step, so the number of steps depends on that wait and on
			// the frame rate.
			yield return new WaitForSeconds(0.01f);
		}

		yield return null;
	}

	// update GUI position
	private void showThumbArea(Vector2 centerPositionThumbArea){
		// redefine gui thumb area settings
		float x = centerPositionThumbArea.x / Screen.width;
		float y = centerPositionThumbArea.y / Screen.height;
		transformThumbArea.position = new Vector3 (x, y, transformThumbArea.position.z);
		transformThumbFinger.position = new Vector3 (x, y, transformThumbFinger.position.z);
		
		// Later showThumbFinger calls measure distance and angle from this point.
		positionInitialThumbArea = centerPositionThumbArea;
	}
	
	// update finger position
	private void showThumbFinger(Vector2 touchPositionFinger){
		// Determine the new changed distance
		float localVectorDistance = Vector2.Distance (touchPositionFinger, positionInitialThumbArea);
		
		// Calculate output value - Angle
		outputAngleRad = Mathf.Atan2(touchPositionFinger.x - positionInitialThumbArea.x , touchPositionFinger.y - positionInitialThumbArea.y );
		
		// Calculate the new input touch position
		if(localVectorDistance <= radiusThumbArea){
			// Calculate output value - Force
			if(forceOutputType == OutputForceType.Linear){
				// For a distance of 50 and a radius of 100 this branch gives 0.5, the next gives
				// 0.25, and the exponential one gives (e^0.5 - 1)/(e - 1), about 0.38; all three
				// reach 1 at the rim.
				outputForce = localVectorDistance / radiusThumbArea;
			}
			else if(forceOutputType == OutputForceType.Cubic){
				// Squares the distance ratio, so small displacements give less force than Linear.
				outputForce = (localVectorDistance * localVectorDistance) / (radiusThumbArea * radiusThumbArea);
			}
			else if(forceOutputType == OutputForceType.Exponential){
				// Divided by e - 1 so the value runs from 0 at the center to 1 at the radius.
				outputForce = (Mathf.Exp (localVectorDistance / radiusThumbArea) - 1) / (Mathf.Exp(1) - 1);
			}
			else{
				print ("Error - Unknown output force Type " + forceOutputType);
			}
			
			// Update the circle position
			guiThumbFinger.pixelInset = new Rect(touchPositionFinger.x - positionInitialThumbArea.x,
			                                     touchPositionFinger.y - positionInitialThumbArea.y,
			                                     guiThumbFinger.pixelInset.width, 
			                                     guiThumbFinger.pixelInset.height);
		}
		else{
			// Beyond the rim the force saturates and the finger is pinned to the circle. The angle
			// comes from Atan2(dx, dy), measured from +y toward +x, so Sin gives x and Cos gives
			// y; a finger straight to the right yields pi/2 and an inset of (radius, 0).
			outputForce = 1.0f;
			
			// Update the circle position
			guiThumbFinger.pixelInset = new Rect(
				radiusThumbArea * Mathf.Sin(outputAngleRad),
				radiusThumbArea * Mathf.Cos(outputAngleRad),
				guiThumbFinger.pixelInset.width, 
				guiThumbFinger.pixelInset.height);
		}
					
	}

	// fade in fade out coroutine
	private IEnumerator FadeInCoroutine(GUITexture guiTextureForFadeIn, float timeFadeIn, float alphaAfterFadeIn){
		// Fades from whatever alpha the texture has now, so a fade-in started during a fade-out
		// begins at the partial value.
		float alphaInitial = guiTextureForFadeIn.color.a;
		
		float time = 0.0f;
		while(time <= timeFadeIn){
			time += Time.deltaTime;
			
			// Not clamped; the assignment after the loop sets the exact target alpha.
			float timePercent = time/timeFadeIn;
			
			guiTextureForFadeIn.color = new Color(
				guiTextureForFadeIn.color.r,guiTextureForFadeIn.color.g,guiTextureForFadeIn.color.b,
				alphaInitial + (alphaAfterFadeIn - alphaInitial)*timePercent);
			
			// Each step waits at least 0.02 s, so a fade takes a few frames even at high frame
			// rates.
			yield return new WaitForSeconds(0.02f);
		}
		
		guiTextureForFadeIn.color = new Color(
			guiTextureForFadeIn.color.r,guiTextureForFadeIn.color.g,guiTextureForFadeIn.color.b,
			alphaAfterFadeIn);
		
		
		yield return null;
		
	}
	
	private IEnumerator FadeOutCoroutine(GUITexture guiTextureForFadeOut, float timeFadeOut, float alphaAfterFadeOut){
		// Mirror of FadeInCoroutine: linear from the current alpha down to alphaAfterFadeOut, then
		// set to it exactly.
		float alphaInitial = guiTextureForFadeOut.color.a;
		
		float time = 0.0f;
		while(time <= timeFadeOut){
			time += Time.deltaTime;
			
			float timePercent = time/timeFadeOut;
			
			guiTextureForFadeOut.color = new Color(
				guiTextureForFadeOut.color.r,guiTextureForFadeOut.color.g,guiTextureForFadeOut.color.b,
				alphaInitial - (alphaInitial - alphaAfterFadeOut)*timePercent);
			
			yield return new WaitForSeconds(0.02f);
		}
		
		guiTextureForFadeOut.color = new Color(
			guiTextureForFadeOut.color.r,guiTextureForFadeOut.color.g,guiTextureForFadeOut.color.b,
			alphaAfterFadeOut);
		
		
		yield return null;
	}

	// reset field of view
	public void ResetFieldOfView(){
		// Needs a camera tagged as main for Camera.main to return one.
		Camera.main.fieldOfView = cameraFOV;
	}
	// reset camera
	public void ResetCamera(){
		cameraControl.ResetCamera (cameraPivotRot);
	}
	
	// =============================A Work Around==============================
	// resetlastTime
	public void resetDoubleClickTimer(){
		// Pushing both times half a second back makes the next press compare against a time at
		// least 0.5 s old, beyond the 0.3 s threshold, so it cannot count as a double tap.
		lastTapTime = Time.time - 0.5f;
		tapTime = Time.time - 0.5f;
	}
	
	// processDoubleClick
	public void ProcessDoubleClick(){
		// The double-tap action only resets the camera; field of view is left unchanged.
		ResetCamera();
	}
	
	private void Update(){
		// While the static SnapView flag is set, input is ignored: a joystick that is captured or
		// not yet reset is reset once, then later frames return early, skipping the resize check
		// too.
		if (SnapView.isSnapView) {
			if (!isResetPreviously || hasTouchOnButton){
				Reset();
				lastFingerId = -1;
				hasTouchOnButton = false;
				isResetPreviously = true;
			}
			return;
		} // end of SnapView
		
		// Touch input is handled separately
		int touchCnt = Input.touchCount;
		// Touch takes precedence: any touch skips the mouse path and the screen-size check for
		// this frame.
		if ( touchCnt > 0){
			TouchControlForJoystick();
			return;
		}
		
		// Cleared on every mouse-path frame so that the frame after a release performs exactly one
		// Reset.
		isResetPreviously = false;
		if (Input.GetMouseButton (0)) {
			// Initialize for touch state
			hasTouchOnButton = false;
			
			touchPositionFinger = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - touchOffset;
			isHitOnRect = areaAvailable.Contains (touchPositionFinger);
			
			// ExtendedContent to process Double Tap
			if(isHitOnRect && lastFingerId == -1){
				// Taps at 1.00 s and 1.25 s differ by 0.25 s, within the 0.3 s threshold, so the
				// camera resets and the press is not captured.
				lastTapTime = tapTime;
				tapTime = Time.time;
				
				moveTapTime = Time.time;
				if(( tapTime - lastTapTime) <= doubleTapTheshold){
					ProcessDoubleClick();
					return;
				}
			}
			
			// ExtendedContent
			if (isHitOnRect && lastFingerId == -1) {
				hasTouchOnButton = true;
				// 0 marks the mouse as the captured pointer; later frames with the button held
				// take the next branch.
				lastFingerId = 0;
				
				if(!isThumbAreaAlwaysVisible){
					StartCoroutine(FadeInCoroutine(guiThumbArea, timeFadeInThumbArea, alphaInitialThumbArea));
				}
				if(!isThumbFingerAlwaysVisible){
					StartCoroutine(FadeInCoroutine(guiThumbFinger, timeFadeInThumbFinger, alphaInitialThumbFinger));
				}
				
				// Recentering the area on the press leaves the outputs unchanged on this frame;
				// movement is measured from the next frame on.
				if(isDynamicLocation){
					showThumbArea(touchPositionFinger);
				}
				else{
					showThumbFinger(touchPositionFinger);
				}
				
			}
			else if (lastFingerId == 0) {
				// ExtendedContent
				hasTouchOnButton = true;
				
				showThumbFinger(touchPositionFinger);
			}
			else {
				// Button held outside the area with nothing captured: the joystick stays in its
				// reset state.
				Reset();
				isResetPreviously = true;
			}
		}
		else{
			// Button up: reset once after any frame of mouse input, then stay idle.
			if(!isResetPreviously){
				Reset();
				isResetPreviously = true;
			}
		}
		
		// Resize Joystick when Screen Size changed
		if(startResolution.width != Screen.width || 
		   startResolution.height != Screen.height){
			ResizeJoystickArea();
			startResolution.width = Screen.width;
			startResolution.height = Screen.height;
		}
	}
	
	/// <summary>
	/// Multi-touch version of the mouse path, keyed by Touch.fingerId instead of 0.
	/// </summary>
	private void TouchControlForJoystick()
	{
		// ExtendedContent to process Double Tap
		int touchCnt = Input.touchCount;
		if ( touchCnt > 0){
			// Double tap is checked only for touch 0 in its Began phase. The hit tests in this
			// method use the raw touch position, while the position passed on for drawing has
			// touchOffset subtracted.
			if (Input.GetTouch(0).phase == TouchPhase.Began){
				touch = Input.GetTouch(0);
				touchPositionFinger = touch.position - touchOffset;
				
				isHitOnRect = areaAvailable.Contains (touch.position);
				
				if(isHitOnRect && lastFingerId == -1){
					lastTapTime = tapTime;
					tapTime = Time.time;
					
					moveTapTime = Time.time;
					if(( tapTime - lastTapTime) <= doubleTapTheshold){
						ProcessDoubleClick();
						return;
					}
				}
			}
		}
		
		int i = 0;
		if (touchCnt > 0){
			// ExtendedContent
			isResetPreviously = false;
			// Recomputed over all touches below; only the captured finger or a new capture sets
			// it.
			hasTouchOnButton = false;
			
			while (i < touchCnt){
				touch = Input.GetTouch(i);
				touchPositionFinger = touch.position - touchOffset;
				
				isHitOnRect = areaAvailable.Contains (touch.position);
				
				// The first touch inside the area while none is captured wins; later touches in
				// the same frame see lastFingerId set and are ignored unless they are that finger.
				if (isHitOnRect && lastFingerId == -1) {
					hasTouchOnButton = true;
					lastFingerId = touch.fingerId;
					
					if(!isThumbAreaAlwaysVisible){
						StartCoroutine(FadeInCoroutine(guiThumbArea, timeFadeInThumbArea, alphaInitialThumbArea));
					}
					if(!isThumbFingerAlwaysVisible){
						StartCoroutine(FadeInCoroutine(guiThumbFinger, timeFadeInThumbFinger, alphaInitialThumbFinger));
					}
					
					if(isDynamicLocation){
						showThumbArea(touchPositionFinger);
					}
					else{
						showThumbFinger(touchPositionFinger);
					}
					
				}
				else if (lastFingerId == touch.fingerId) {
					// ExtendedContent
					hasTouchOnButton = true;
					
					showThumbFinger(touchPositionFinger);
				}
				else if (lastFingerId == -1) {
					Reset();
					isResetPreviously = true;
				}
				
				i++;
			}
			
			// No touch belonged to the joystick this frame, for example when the captured finger
			// lifted while another finger stays down.
			if(!hasTouchOnButton){
				Reset();
				isResetPreviously = true;
			}
		}
		else{
			if(!isResetPreviously){
				Reset();
				isResetPreviously = true;
			}
		}
	}


}
