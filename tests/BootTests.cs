/*
 * Starts the game from its registered scenes and checks which scenes load and which values the
 * boot writes to PlayerPrefs and Store. It also checks that old PlayerPrefs saves are copied into
 * Store once, and that the GameEncrypted marker stops any copy on a later start.
 */
using UnityEngine;
using Xunit;

// Boot from the first scene to the menu.
public class BootTests : Game
{
	[Fact]
	public void BootsThroughLoadingToTheMenuAndWritesTheFlags()
	{
		Scenes.Register();
		PlayerPrefs.SetInt("bought", 1);
		// 'bought' is 1 here, yet the boot ends in MainMenu with 'bought' at 0. The next test
		// feeds the same value straight into LoadingInit and gets MainMenuBUY, so the run through
		// StartGame clears the flag before LoadingInit reads it.
		Host.Load("StartGame");
		Host.Seconds(2);
		Assert.Equal(new[] { "StartGame", "LoadingInit", "MainMenu" }, Host.LoadedScenes);
		Assert.Equal(6, QualitySettings.GetQualityLevel());
		Assert.Equal(0, PlayerPrefs.GetInt("bought"));
		Assert.Equal(1, PlayerPrefs.GetInt("FTO"));
		// loadinit writes FTGC 1; the menu's Game Center sign-in clears it.
		Assert.True(PlayerPrefs.HasKey("FTGC"));
		Assert.Equal(0, PlayerPrefs.GetInt("FTGC"));
		Assert.Equal(98765, PlayerPrefs.GetInt("fTDUDE"));
	}

	[Fact]
	public void ABoughtGameLoadsTheBuyMenu()
	{
		Scenes.Register();
		PlayerPrefs.SetInt("bought", 1);
		Host.Load("LoadingInit");
		Host.Seconds(0.5f);
		Assert.Equal("MainMenuBUY", Application.loadedLevelName);
	}

	[Fact]
	public void OldSavesMoveIntoTheStoreOnce()
	{
		PlayerPrefs.SetInt("SCORE_1_1", 3);
		PlayerPrefs.SetInt("HIGH_SCORE_11_12", 12345);
		PlayerPrefs.SetInt("12 ShibShibs", 1);
		PlayerPrefs.SetInt("Bought_Countries_2", 1);
		PlayerPrefs.Save();
		Scenes.Register();
		Host.Load("StartGame");
		Host.Frame();
		Assert.Equal(3, Store.GetInt("SCORE_1_1"));
		Assert.Equal(12345, Store.GetInt("HIGH_SCORE_11_12"));
		Assert.Equal(1, Store.GetInt("12 ShibShibs"));
		Assert.Equal("Bought_Countries_2", Store.GetString("Bought_Countries_2"));
		Assert.True(Store.GetBool("GameEncrypted"));

		// The next start finds the store marked and copies nothing again.
		PlayerPrefs.SetInt("SCORE_1_1", 1);
		PlayerPrefs.Save();
		Restart();
		Scenes.Register();
		Host.Load("StartGame");
		Host.Frame();
		// Only the marker stops the copy: SCORE_1_1 is now 1 in PlayerPrefs, yet after Restart the
		// store still holds 3.
		Assert.Equal(3, Store.GetInt("SCORE_1_1"));
	}
}
