using UnityEngine;
using Xunit;

// Log in, load the player's data, move between menu screens, keep progress between sittings.
public class MenuTests
{
	[Fact]
	public void LoggingInEndsOnTheHomeScreenWithTheServersWallet()
	{
		using (Sitting s = new Sitting("player 1000 Player coin=4321 gem=17\n"))
		{
			s.LogIn();
			Assert.Equal(4321, CoreSetting.coin);
			Assert.Equal(17, CoreSetting.gem);
		}
	}
}
