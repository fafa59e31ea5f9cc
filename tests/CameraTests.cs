using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CameraTests
{
	public CameraTests()
	{
		Program.BuildScene();
	}

	static Quaternion Pivot { get { return Program.cameraControl.cameraPivot.rotation; } }

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(Program.FrameTime);
	}

	static void Mouse(float x, float y, int frames)
	{
		Input.mouseButtonHeld = true;
		Input.mousePosition = new Vector3(x, y, 0);
		Frames(frames);
	}

	[Fact]
	public void DraggingTheJoystickTurnsTheCameraAfterTheThreshold()
	{
		GUITexture thumbArea = GameObject.Find("ThumbArea").GetComponent<GUITexture>();
		Assert.Equal(0, thumbArea.color.a);
		// Two frames 50 pixels apart, to the right, give an angle of pi/2 but do not yet turn the
		// pivot; only after 25 more held frames does it turn, with the thumb area at alpha 0.5.
		Mouse(500, 400, 1);
		Mouse(550, 400, 1);

		Assert.Equal(MathF.PI / 2, Program.joystick.outputAngleRad, 3);
		Assert.Equal(Quaternion.identity, Pivot);

		Mouse(550, 400, 25);
		Assert.Equal(0.5f, thumbArea.color.a, 3);
		Assert.True(Pivot.y > 0);

		Input.mouseButtonHeld = false;
		Frames(25);
		Assert.Equal(0, Program.joystick.outputAngleRad);
		Assert.Equal(0, Program.joystick.outputForce);
		Assert.Equal(-1, Program.joystick.lastFingerId);
		Assert.True(thumbArea.color.a < 0.2f);
	}

	/// <summary>
	/// 102.4 is where the thumb inset stops following the finger. 51.2 is half of it, and there the
	/// linear rule gives 0.5. 300 lies beyond it, so the force tops out at 1.
	/// </summary>
	[Theory]
	[InlineData(JoystickCircle.OutputForceType.Linear, 51.2f, 0.5f)]
	[InlineData(JoystickCircle.OutputForceType.Cubic, 51.2f, 0.25f)]
	[InlineData(JoystickCircle.OutputForceType.Exponential, 51.2f, 0.37754f)]
	[InlineData(JoystickCircle.OutputForceType.Linear, 300f, 1f)]
	public void ForceFollowsItsTypeAndIsOneBeyondTheRadius(JoystickCircle.OutputForceType type, float distance, float force)
	{
		Program.joystick.forceOutputType = type;
		Mouse(500, 400, 15);
		Mouse(500 + distance, 400, 1);

		Assert.Equal(force, Program.joystick.outputForce, 3);
		Assert.Equal(Math.Min(distance, 102.4f), GameObject.Find("ThumbFinger").GetComponent<GUITexture>().pixelInset.x, 3);
	}

	[Fact]
	public void TouchTurnsTheCamera()
	{
		Program.Execute("touch 500 400 500 500 0.4");

		Assert.True(Pivot.x < 0);
		Assert.Equal(0, Program.joystick.outputForce);
	}

	[Fact]
	public void ArrowKeysTurnTheCamera()
	{
		// The expected yaw is 35 * 2.2 * 0.5 = 38.5 degrees, and a turn about y has y = sin(half
		// the angle), here sin(19.25°) ≈ 0.330.
		Program.Execute("key RightArrow 0.5");
		Assert.Equal(MathF.Sin(35 * 2.2f * 0.5f / 2 * MathF.PI / 180), Pivot.y, 3);

		Program.Execute("key UpArrow 0.5");
		Assert.True(Pivot.x < 0);
	}

	[Fact]
	public void TwoTouchesKeepTheCameraStill()
	{
		// The right arrow is held as well, yet with two fingers down the pivot must stay unturned.
		Input.touches = new List<Touch> {
			new Touch { fingerId = 0, position = new Vector2(500, 400), phase = TouchPhase.Began },
			new Touch { fingerId = 1, position = new Vector2(700, 400), phase = TouchPhase.Began } };
		Input.keysHeld.Add(KeyCode.RightArrow);
		Frames(15);
		Input.touches[0] = new Touch { fingerId = 0, position = new Vector2(600, 400), phase = TouchPhase.Moved };
		Frames(1);

		Assert.Equal(Quaternion.identity, Pivot);
		Assert.Equal(0, Program.joystick.lastFingerId);
		// 0.977 matches the 100-pixel move of finger 0 divided by 102.4 under the linear rule.
		Assert.Equal(0.977f, Program.joystick.outputForce, 3);

		Input.keysHeld.Clear();
		Input.touches.RemoveAt(1);
		Frames(1);
		Assert.True(Pivot.y > 0);
	}

	[Fact]
	public void DoubleTapResetsTheCamera()
	{
		// Two zero-length drags at one point make a double tap, which restores the pivot to
		// cameraPivotRot and sets the field of view to 60; ResetFieldOfView instead gives 73.
		Program.joystick.cameraPivotRot = new Vector3(10, 20, 0);
		Camera.main.fieldOfView = 30;
		Program.Execute("key RightArrow 0.5");
		Program.Execute("drag 300 300 300 300 0");
		Program.Execute("drag 300 300 300 300 0");

		Assert.Equal(Quaternion.Euler(10, 20, 0), Pivot);
		Assert.Equal(60, Camera.main.fieldOfView);
		Program.joystick.ResetFieldOfView();
		Assert.Equal(73, Camera.main.fieldOfView);
	}

	[Fact]
	public void TileClicksBetweenPressesAreNoDoubleTap()
	{
		Program.Execute("key RightArrow 0.5");
		Quaternion turned = Pivot;
		Program.Execute("click 7");
		Program.Execute("click 0");

		Assert.Equal(turned, Pivot);
	}

	[Fact]
	public void SnappedTheJoystickResetsAndTheCameraIgnoresInput()
	{
		// Snapping turns on mid-drag: it zeroes the force and clears the finger, and later drags
		// and keys leave the pivot unturned.
		Mouse(500, 400, 1);
		Mouse(600, 400, 1);
		Program.Execute("snap on");
		Assert.Equal(0, Program.joystick.outputForce);
		Assert.Equal(-1, Program.joystick.lastFingerId);

		Program.Execute("drag 500 400 600 400 0.5");
		Program.Execute("key LeftArrow 0.3");
		Assert.Equal(Quaternion.identity, Pivot);
	}

	[Fact]
	public void TheJoystickAreaFollowsTheScreenSize()
	{
		// A drag at 1200,900 lies outside a 1024x768 screen and does nothing; once the screen is
		// 1280x1024, the same drag turns the camera.
		Program.Execute("drag 1200 900 1250 900 0.3");
		Assert.Equal(Quaternion.identity, Pivot);

		Program.Execute("screen 1280 1024");
		Program.Execute("drag 1200 900 1250 900 0.3");
		Assert.True(Pivot.y > 0);
	}

	/// <summary>
	/// 1.5 is the 960x640 ratio, which is the scale's reference. At 1024x768 (ratio 1.333), fitting
	/// shrinks y to 0.2 * 1.333 / 1.5 ≈ 0.178, filling widens x to 0.2 * 1.5 / 1.333 = 0.225, and
	/// only 960x640 reports the same ratio.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, SetupScale.ScaleModeExtended.ScaleToFit, 0.2f, 0.2f * 1024 / 768 / 1.5f)]
	[InlineData(1024, 768, SetupScale.ScaleModeExtended.ScaleToFill, 0.2f * 1.5f * 768 / 1024, 0.2f)]
	[InlineData(960, 640, SetupScale.ScaleModeExtended.ScaleToFit, 0.2f, 0.2f)]
	public void SetupScaleFitsTheThumbToAnotherRatio(int width, int height, SetupScale.ScaleModeExtended mode, float x, float y)
	{
		SetupScale scale = GameObject.Find("ThumbFinger").GetComponent<SetupScale>();
		scale.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		scale.scalingMode = mode;
		Screen.width = width;
		Screen.height = height;
		scale.scaleTheTextureWithScreen();

		Assert.Equal(x, scale.transform.localScale.x, 4);
		Assert.Equal(y, scale.transform.localScale.y, 4);
		Assert.Equal(width == 960, scale.isAspectRatioSameWithEditor());
	}
}
