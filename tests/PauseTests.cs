using UnityEngine;
using Xunit;

// The race's HUD: the turbo button and the pause menu (resume, home).
public class PauseTests
{
	// After the countdown a tap on turbo starts Striker, and a second one within its delay does not restart
	// it; the top-left corner stops the race until Resume; Home leaves through LoadMenu to the menu with time
	// running.
	[Fact]
	public void TurboStartsStrikerAndPauseStopsTheRaceUntilResumeOrHome()
	{
		using (Sitting s = new Sitting())
		{
			s.LogIn();
			s.Run("tap Start");
			Assert.True(s.Until(() => Application.loadedLevelName == "ProtoPlay"));
			CwwPlrCtrl player = GameObject.Find("Actor/PlayerController").GetComponent<CwwPlrCtrl>();
			CwwGame game = GameObject.Find("[Game]").GetComponent<CwwGame>();
			Assert.True(s.Until(() => player._btTurbo._isActive));

			s.Run("tap btnTurbo", "wait 0.15");
			Assert.True(game._skillIcon._icon[0].gameObject.activeSelf);
			Assert.True(player._turboSpeed > 0);
			float left = player._strikerTime;
			s.Run("tap btnTurbo");
			Assert.True(player._strikerTime < left);

			s.Run("tap btnPause");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(game._isPause);
			Assert.NotNull(GameObject.Find("GUI Camera/HUD/PauseMenu"));
			float distance = game._data._distance, fuel = game._data._fuel;
			s.Run("wait 0.5");
			Assert.Equal(distance, game._data._distance);
			Assert.Equal(fuel, game._data._fuel);

			s.Run("tap _btn0Resume");
			Assert.False(game._isPause);
			Assert.Null(GameObject.Find("GUI Camera/HUD/PauseMenu"));
			Assert.True(s.Until(() => game._data._distance > distance, 2));

			s.Run("tap btnPause", "tap _btn2Home");
			bool loading = false;
			Assert.True(s.Until(() => (loading |= Application.loadedLevelName == "LoadMenu") && Application.loadedLevelName == "NewMenu"));
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
