/*
 * Drives mainScene through the console start's commands and checks what it shows: the ring of
 * sixteen mouth sprites and how it turns, the sixteen P wheels flying in from y 300, the Root and
 * UI camera, and the exit and rate dialogs. Helpers read positions, reopen the scene to raise the
 * opening count, and read the stored rate time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainSceneTests : GameTest {

	/// <summary>
	/// The y that each of P1 to P16 settles at once its tween ends, checked to within 0.001.
	/// </summary>
	static readonly float[] wheelTargets = { -79.6f, -80.4f, -81.2f, -81.6f, -82.1f, -82.1f, -82.5f, -82.7f, -82.6f, -82.7f, -82.4f, -82.2f, -81.8f, -81.5f, -80.9f, -79.9f };

	static float[] Wheels () {
		return Enumerable.Range(1, 16).Select(i => At("P" + i).y).ToArray();
	}

	/// <summary>Opens mainScene again in the same run, up to the given opening.</summary>
	static void OpenUntil (int opening) {
		// Relies on each load's first frame raising openingCount; if it never rises, the loop
		// never ends.
		while(gv.openingCount < opening)
		{
			Engine.Load("mainScene");
			Engine.Frame();
		}
	}

	/// <summary>
	/// Null while the fresh preferences file has no sysString key.
	/// </summary>
	static string storedTime { get { return PlayerPrefs.GetString("sysString", null); } }

	/// <summary>Degrees round the ring from the front, the way the ring turns.</summary>
	static double Angle (string name) {
		var p = At(name);
		// Negating x and z makes Sprite1's start, (0, 0, -400), read 0; (400, 0, 0) gives
		// atan2(-400, 0) = -90, and adding 360 makes it 270.
		return (Math.Atan2(-p.x, -p.z) * 180 / Math.PI + 360) % 360;
	}

	[Fact]
	public void CarouselStartsWithSprite1InFrontAndTurnsWhenIdle () {
		var mouths = Enumerable.Range(1, 16).Select(i => GameObject.Find("Sprite" + i)).ToArray();
		Assert.Equal("Sprite1", mouths.OrderByDescending(m => m.GetComponent<UISprite>().depth).First().name);
		foreach(var m in mouths)
		{
			bool front = m.name == "Sprite1" || m.name == "Sprite2" || m.name == "Sprite16";
			Assert.Equal(front ? 10 : 0, m.GetComponent<UISpriteAnimation>().framesPerSecond);
			// Substring(6) drops "Sprite", so Sprite12 must show 12_1.
			Assert.True(front || m.GetComponent<UISprite>().spriteName == m.name.Substring(6) + "_1");
		}
		Program.Run("wait 1.5");
		for(int i = 1; i <= 16; i++)
		{
			// The sprites are 22.5 degrees apart, which is 360 over 16; 1.5 seconds is 90 frames.
			Assert.Equal(18.2 + (i - 1) * 22.5, Angle("Sprite" + i), 0.01);
		}
	}

	[Fact]
	public void DragOf100PixelsRightTurnsTheRingAQuarterBack () {
		Program.Run("drag 100");
		Assert.Equal(400, At("Sprite1").x, 0.01f);
		Assert.Equal(0, At("Sprite1").z, 0.01f);
	}

	[Fact]
	public void WheelsFlyInAfter2Point2SecondsAndHoldWhileFrozen () {
		Program.Run("wait 2.15");
		// 2.15 seconds is 129 frames, just short of the 2.2-second start.
		Assert.All(Wheels(), y => Assert.Equal(300, y));
		Program.Run("wait 0.35");
		// Back opens the exit dialog and sets timeScale to 0, so the tweens hold.
		Program.Run("back");
		var frozen = Wheels();
		Assert.NotEqual(300, frozen[0]);
		Program.Run("wait 1");
		Assert.Equal(frozen, Wheels());
		Program.Run("answer NO");
		Program.Run("wait 2");
		Assert.All(Wheels().Zip(wheelTargets), w => Assert.Equal(w.Second, w.First, 0.001f));
	}

	[Fact]
	public void RootShowsAfterHalfASecondAndTheUICameraBouncesToMinus30 () {
		Program.Run("wait 0.45");
		// Root starts inactive, and Find skips inactive objects.
		Assert.Null(GameObject.Find("Root"));
		Program.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("Root"));
		Program.Run("wait 2.2");
		Assert.Equal(-30, At("UI Camera").y, 0.001f);
	}

	[Fact]
	public void BackAsksToExitAndOnlyYesQuits () {
		Program.Run("back");
		Assert.Equal("Confirm !!", AndroidPopUp.open.Single().title);
		Assert.Equal(0, Time.timeScale);
		Program.Run("answer NO");
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(AndroidPopUp.open);
		Assert.False(Engine.quit);
		Program.Run("back");
		Program.Run("answer YES");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RatePopupShowsFromTheNinthOpeningUntilRated () {
		OpenUntil(8);
		Assert.Empty(AndroidPopUp.open);
		OpenUntil(9);
		Assert.Equal("Rate Us", AndroidPopUp.open.Single().title);
		Assert.Equal(0, Time.timeScale);
		Assert.Null(storedTime);
		Program.Run("answer REMIND");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(storedTime);
		OpenUntil(10);
		Program.Run("answer RATED");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(storedTime);
		OpenUntil(11);
		Assert.Empty(AndroidPopUp.open);
	}

	[Theory]
	[InlineData(8, true)]
	[InlineData(3, false)]
	public void RatePopupComesBackOnlyAfterSevenDays (int daysAgo, bool shows) {
		OpenUntil(8);
		PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-daysAgo).ToBinary().ToString());
		OpenUntil(9);
		Assert.Equal(shows, AndroidPopUp.open.Count == 1);
		Assert.Equal(shows ? 0 : daysAgo, (DateTime.Now - DateTime.FromBinary(long.Parse(storedTime))).TotalDays, 0.01);
	}
}
