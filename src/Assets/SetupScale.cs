using UnityEngine;

/// <summary>
/// Rescales the GUITexture's localScale when the screen's aspect ratio differs from the one chosen
/// in the editor.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class SetupScale : MonoBehaviour {

	// Aspect Ratio must be compensated according to its settings in the First Editor Mode
	public enum AspectRatioExtended{NAN,iPhones,iPad};

	public 	AspectRatioExtended aspectRatioTypeInEditorMode = AspectRatioExtended.NAN;

	private AspectRatioExtended aspectRatioTypeInCurrentDevice = AspectRatioExtended.NAN;

	public enum ScaleModeExtended{NAN, ScaleToFit, ScaleToFill};
	public ScaleModeExtended scalingMode = ScaleModeExtended.ScaleToFit;


	// Use this for initialization
	public void Awake () {
		// Check whether Aspect Ratio is correctly set.
		if(aspectRatioTypeInEditorMode == AspectRatioExtended.NAN){
			// NAN means unset, and nothing is scaled.
			Debug.LogError("Current Aspect Ratio should be set to use scaling!");
		}
		else
		{
			// If Aspect Ratio is different with the defined one. Scale it.
			if(scalingMode != ScaleModeExtended.NAN){
				scaleTheTextureWithScreen();
			}
			else{
			}
		}
	}

	// Check Whether the application in the right device which is matched with Aspect Ratio
	public bool isAspectRatioSameWithEditor(){
		// Meaningful only after scaleTheTextureWithScreen has run. Before that the device type is
		// NAN.
		return aspectRatioTypeInEditorMode == aspectRatioTypeInCurrentDevice;
	}

	public void scaleTheTextureWithScreen(){

		// Check Aspect Ratio of the current screen
		float cameraAspectRatio = ((Screen.width * 1f) / Screen.height);

		// Get Aspect Ratio Right
		float textureAspectRatio = transform.localScale.x / transform.localScale.y;

		// Compare the Aspect Ratio in Editor Mode with the one in Current Device
		float aspectRatioTypeValue = 0;
		switch (aspectRatioTypeInEditorMode) {
		case AspectRatioExtended.iPhones:
			aspectRatioTypeValue = 960/640f;
			break;
		case AspectRatioExtended.iPad:
			aspectRatioTypeValue = 1024/768f;
			break;
		default:
			aspectRatioTypeValue = -1;
			break;
		}
		
		aspectRatioTypeInCurrentDevice = AspectRatioExtended.NAN;

		// Exact float comparison: only exact 3:2 or 4:3 screens are recognised. A 1920x1080 screen
		// stays NAN and is left unscaled.
		if (cameraAspectRatio == (960f/640f)) {
			aspectRatioTypeInCurrentDevice = AspectRatioExtended.iPhones;
		}
		else if (cameraAspectRatio == (1024f/768f)) {
			aspectRatioTypeInCurrentDevice = AspectRatioExtended.iPad;
		}
		
		
		print ("Aspect Ratio Type Current Device : " + aspectRatioTypeInCurrentDevice);
		
		
		// Only the iPhone-editor-on-iPad case passes the width check below, since 1.5 > 1.333
		// holds while 1.333 > 1.5 fails.
		if((aspectRatioTypeInEditorMode != aspectRatioTypeInCurrentDevice) && 
		   (aspectRatioTypeInEditorMode != AspectRatioExtended.NAN) && 
		   (aspectRatioTypeInCurrentDevice != AspectRatioExtended.NAN)){
			
			// resize only when the editor aspect ratio is wider than the current screen
			if(aspectRatioTypeValue > cameraAspectRatio){
				switch (scalingMode) {
				// Shrinks y. A 0.5 x 0.5 scale with editor 1.5 and screen 1.333 gives y = 0.5 *
				// 1.333 / 1.5 = 0.444.
				case ScaleModeExtended.ScaleToFit:
				{
					// change the scale y
					transform.localScale = new Vector3(
						transform.localScale.x,
						transform.localScale.x * cameraAspectRatio / (aspectRatioTypeValue * textureAspectRatio),
						transform.localScale.z);
				}
					break;
					
				// Widens x instead. The same numbers give x = 0.5 * 1.5 / 1.333 = 0.5625.
				case ScaleModeExtended.ScaleToFill:
				{
					// change the scale x
					transform.localScale = new Vector3(
						transform.localScale.y * (aspectRatioTypeValue * textureAspectRatio) / cameraAspectRatio,
						transform.localScale.y,
						transform.localScale.z);
				}
					break;
				default:
					break;
				}
				
			}
			else{
				// no resize needed when the current screen is at least as wide
			}
			
		}
		else{
			// no resize needed when old and new aspect ratios are the same
		}
	}
}
