/*
 * Drives the settings screen through a sitting: one test picks graphics levels, checks the
 * resulting screen size and that the choice survives a menu reload and is written to the sitting's
 * PlayerPrefs file; the other drags the voice slider and checks the volume and its saved value.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Settings: the graphics level (screen resolution) and the volumes, kept on the device.
public class SettingTests
{
	[Fact]
	public void AGraphicsLevelSetsAPartOfTheNativeResolutionAndIsKeptAcrossMenuLoads()
	{
		string prefs;
		using (Sitting s = new Sitting())
		{
			// The file path is kept so it can still be read after the sitting is disposed.
			prefs = s.Prefs;
			s.LogIn();
			s.Run("tap 6-btnSetting", "wait 0.5");
			Assert.NotNull(Sitting.Find("Setting/_graph3"));
			s.Run("tap low", "wait 0.5");
			Assert.Equal(new[] { 180, 320 }, new[] { Screen.width, Screen.height });
			// The menu loads again, as after a race.
			Application.LoadLevel(CoreSceneManager.LoadMenu);
			s.Run("wait 5", "tap 6-btnSetting", "wait 0.5");
			// After the reload the screen opens on _graph0, the level chosen before.
			Assert.NotNull(Sitting.Find("Setting/_graph0"));
			Assert.Null(Sitting.Find("Setting/_graph3"));
			s.Run("tap mid", "wait 0.5");
			Assert.Equal(new[] { 240, 426 }, new[] { Screen.width, Screen.height });
		}
		// Read after Dispose; the last choice, mid, is stored as integer 1.
		Assert.Contains("graphicsLv\ti\t1", File.ReadAllLines(prefs));
	}

	[Fact]
	public void DraggingASliderSetsAndSavesItsVolume()
	{
		using (Sitting s = new Sitting())
		{
			s.LogIn();
			s.Run("tap 6-btnSetting", "wait 0.5", "swipe 600 700 288 700", "wait 1");
			Assert.Equal(1 / 3f, CoreSetting.volVoice, 3);
			Assert.Equal(1 / 3f, PlayerPrefs.GetFloat("volVoice"), 3);
			Assert.Equal(1 / 3f, Sitting.Find("Setting/Volumes/voice").transform.localScale.x, 2);
			// Only the dragged slider changes; the effects volume keeps 0.5.
			Assert.Equal(0.5f, CoreSetting.volSfx, 3);
		}
	}
}
