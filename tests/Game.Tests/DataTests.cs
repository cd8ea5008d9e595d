using UnityEngine;
using Xunit;

public class DataTests : GameTest {

	[Fact]
	public void Probe() {
		Launch();
		Engine.Run(2);
		Tap("Intro", "ButtonActionStart");
		Engine.Run(2);
		System.Console.WriteLine("ERRORS:\n" + string.Join("\n", Engine.Errors));
		System.Console.WriteLine(Program.Show(null));
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "12");
		Tap("MainGameController", "ButtonActionBoss");
		System.Console.WriteLine(Program.Show("BossPanel"));
		System.Console.WriteLine("GEM " + Pref("CurrentGem") + " | " + Pref("PlayerSecureInfo"));
		System.Console.WriteLine("ERRORS:\n" + string.Join("\n", Engine.Errors));
	}
}
