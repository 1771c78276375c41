/*
 * Tests the touch controller classes apart from the scenes: each builds a RectTransform area,
 * passes it to Init and feeds one touch per frame through Host. Frame sets the touch, runs the
 * update, then ends the frame with a 0.25-second step, so timed values grow in quarter seconds.
 * The tests check the button's press, move and release states, the joystick's direction and change
 * flag, and the one-finger state, deltas, drag distance and hold time.
 */
using UnityEngine;
using Xunit;

public class TouchControllerTests
{
	static RectTransform Rect(float x, float y, float w, float h)
	{
		RectTransform rt = (RectTransform)new GameObject("rect").transform;
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	// Sets the frame's touch (none where x is null), lets update read it, then ends the frame.
	static void Frame(float? x, float y, TouchPhase phase, System.Action update)
	{
		// A null x leaves the frame with no touch, which the controllers treat as lifted.
		if (null != x) Host.Touch(x.Value, y, phase);
		update();
		// Ending the frame after the update makes the update read this frame's touch; each frame
		// adds 0.25 seconds.
		Host.Frame(0.25f);
	}

	public TouchControllerTests() { Host.Reset(); }

	[Fact]
	public void ButtonPressesInsideMovesWhileHeldAndReleasesForOneFrameOutside()
	{
		TouchController_Touch touch = new TouchController_Touch();
		TouchController_Button button = new TouchController_Button();
		// With the area at (100, 50) and 40 by 20, x 85 and 119 at y 45 fall inside while x 150
		// and y 61 fall outside. Leaving the area and lifting the finger both give release for one
		// frame, and a touch outside on the next frame gives none.
		button.Init(Rect(100, 50, 40, 20));
		TouchController_Button.State[] states = new TouchController_Button.State[6];
		float?[] xs = { 85, 119, null, 150, 100, 100 };
		for (int i = 0; i < xs.Length; i++)
			Frame(xs[i], i == 5 ? 61 : 45, TouchPhase.Moved, () => { touch.Update(); states[i] = button.Update(touch); });
		Assert.Equal(new[] { TouchController_Button.State.press, TouchController_Button.State.move, TouchController_Button.State.release,
			TouchController_Button.State.none, TouchController_Button.State.press, TouchController_Button.State.release }, states);
	}

	[Fact]
	public void StickTellsItsDirectionFromTheCentreAndFlagsEachChangeOnce()
	{
		TouchController_Touch touch = new TouchController_Touch();
		TouchController_Joystic stick = new TouchController_Joystic();
		// The larger offset from (200, 250) picks the axis: (203, 246) is 4 down and 3 right, so
		// D, and (110, 240) is 90 left and 10 down, so L. Reading IsChangeDir clears it, so it is
		// true once per change.
		stick.Init(Rect(200, 250, 240, 240));
		float[][] points = { new[] { 203f, 246f }, new[] { 300f, 260f }, new[] { 200f, 350f }, new[] { 110f, 240f } };
		TouchController_Joystic.Dir[] dirs = { TouchController_Joystic.Dir.D, TouchController_Joystic.Dir.R, TouchController_Joystic.Dir.U, TouchController_Joystic.Dir.L };
		for (int i = 0; i < points.Length; i++)
		{
			Frame(points[i][0], points[i][1], TouchPhase.Moved, () => { touch.Update(); stick.Update(touch); });
			Assert.Equal(dirs[i], stick.GetDir());
			Assert.True(stick.IsPress());
			Assert.True(stick.IsChangeDir());
			Assert.False(stick.IsChangeDir());
		}
		// The same point again raises no change; a point outside releases with NEUTRAL and flags
		// that change, and no touch gives none.
		Frame(110, 240, TouchPhase.Moved, () => { touch.Update(); stick.Update(touch); });
		Assert.False(stick.IsChangeDir());
		Frame(500, 500, TouchPhase.Moved, () => { touch.Update(); stick.Update(touch); });
		Assert.Equal(TouchController_Joystic.State.release, stick.GetState());
		Assert.Equal(TouchController_Joystic.Dir.NEUTRAL, stick.GetDir());
		Assert.True(stick.IsChangeDir());
		Frame(null, 0, TouchPhase.Moved, () => { touch.Update(); stick.Update(touch); });
		Assert.Equal(TouchController_Joystic.State.none, stick.GetState());
	}

	[Fact]
	public void OneFingerGoesPressMoveReleaseNoneAndMeasuresDragAndHold()
	{
		TouchController_OneFinger finger = new TouchController_OneFinger();
		// On the first frame the delta equals the touch position (100, 10).
		Frame(100, 10, TouchPhase.Began, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.press, finger.m_State);
		Assert.Equal(new Vector3(100, 10, 0), finger.m_Delta);
		Frame(130, 10, TouchPhase.Moved, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.move, finger.m_State);
		Assert.Equal(30f, finger.m_Delta.x);
		Frame(130, 10, TouchPhase.Stationary, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.move, finger.m_State);
		Assert.Equal(0f, finger.m_Delta.x);
		// The release reports -40 as 60 less the start x of 100, and 0.75 seconds for the three
		// frame steps between the Began and Ended frames.
		Frame(60, 10, TouchPhase.Ended, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.release, finger.m_State);
		Assert.Equal(-40f, finger.GetMoveDistanceX());
		Assert.Equal(0.75f, finger.m_TouchTime, 3);
		Frame(null, 0, TouchPhase.Moved, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.none, finger.m_State);

		// A touch that disappears without an Ended phase still gives release, then none.
		Frame(100, 10, TouchPhase.Began, finger.Update);
		Frame(null, 0, TouchPhase.Moved, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.release, finger.m_State);
		Frame(null, 0, TouchPhase.Moved, finger.Update);
		Assert.Equal(TouchController_OneFinger.State.none, finger.m_State);
	}
}
