/*
 * Checks the save store behind Game's Store property: values written with Set keep their type
 * through Save and Restart, reading a missing key or a key under another type gives the default,
 * Save writes the saved pref only after a Set or a Clear, and Load rejects data with a bad
 * checksum or too few bytes and logs the reason.
 */
using System;
using UnityEngine;
using Xunit;

// The encrypted save store.
public class StoreTests : Game
{
	[Fact]
	public void ValuesSurviveARestartWithTheirTypes()
	{
		PersistentStore s = Store;
		s.Set("SCORE_1_1", 3);
		s.Set("name", "Ali");
		s.Set("f", 1.5f);
		s.Set("GameEncrypted", true);
		s.Save();
		Restart();
		Assert.Equal(3, Store.GetInt("SCORE_1_1"));
		Assert.Equal("Ali", Store.GetString("name"));
		Assert.Equal(1.5f, Store.GetFloat("f"));
		Assert.True(Store.GetBool("GameEncrypted"));
		// Missing keys and other types give the defaults.
		Assert.Equal(0, Store.GetInt("name"));
		Assert.Equal("", Store.GetString("missing"));
		Assert.False(Store.GetBool("f"));
	}

	[Fact]
	public void SaveWritesOnlyWhenSomethingWasSet()
	{
		Store.Set("a", 1);
		Store.Save();
		// The raw pref is overwritten after a save; the next Save, with nothing set, leaves it as
		// written.
		PlayerPrefs.SetString("com.quaravel.shibshibwar.shibshib", "untouched");
		Store.Save();
		Assert.Equal("untouched", PlayerPrefs.GetString("com.quaravel.shibshibwar.shibshib"));
		// Setting the same value again still counts as a change and forces a write.
		Store.Set("a", 1);
		Store.Save();
		Assert.NotEqual("untouched", PlayerPrefs.GetString("com.quaravel.shibshibwar.shibshib"));

		// A Clear alone is saved too, in both stores.
		Store.Clear();
		Store.Save();
		Restart();
		Assert.Equal(0, Store.GetInt("a"));
		// A second store under another name behaves the same: after Clear, Save and Load it holds
		// nothing.
		BrariZa.PersistentStore other = BrariZa.PersistentStore.GetInstance("other");
		other.Set("a", 1);
		other.Save();
		other.Clear();
		other.Save();
		other.Load();
		Assert.Equal(0, other.GetInt("a"));
	}

	[Fact]
	public void TamperedOrShortDataIsRejectedAndLogged()
	{
		Store.Set("HIGH_SCORE_1_1", 50000);
		Store.Save();
		byte[] data = Convert.FromBase64String(PlayerPrefs.GetString("com.quaravel.shibshibwar.shibshib"));
		// Flipping the low bit of the last byte keeps the data decodable as Base64 but breaks the
		// MD5 check, so the value reads back as 0.
		data[data.Length - 1] ^= 1;
		PlayerPrefs.SetString("com.quaravel.shibshibwar.shibshib", Convert.ToBase64String(data));
		Store.Load();
		Assert.Equal(0, Store.GetInt("HIGH_SCORE_1_1"));
		Assert.Contains(Host.Logs, l => l.Contains("MD5 mismatch"));

		PlayerPrefs.SetString("com.quaravel.shibshibwar.shibshib", Convert.ToBase64String(new byte[21]));
		Store.Load();
		Assert.Contains(Host.Logs, l => l.Contains("Stream too short"));
	}
}
