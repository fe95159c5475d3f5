/*
 * Checks the settings, guest data, native dialog and purchase-restore services. Each persistence
 * test points Application.persistentDataPath at a new temporary folder before creating
 * ServicesManager components, so a later start on the same folder reads what an earlier one kept,
 * and a start on a new folder sees only defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Root;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Shares the engine stand-in's objects and the data folder with PuzzleTests, so the two never run at once.
	[Collection("engine")]
	public class ServicesTests
	{
		// A fresh --data folder, as the host sets it.
		static void NewDataDir()
		{
			// The "N" Guid makes a new empty folder on each call, so nothing kept by an earlier
			// test or start can be read here.
			string dir = Path.Combine(Path.GetTempPath(), "servicestest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// This has to run before StartServices, since the services read and write under
			// whatever path is set when they start.
			Application.persistentDataPath = dir;
		}

		// What a start makes: a ServicesManager whose Awake builds its modules.
		static ServicesManager StartServices()
		{
			return new GameObject("ServicesManager").AddComponent<ServicesManager>();
		}

		[Fact]
		public void SettingsAndGuestDataAreKeptAcrossARestart()
		{
			NewDataDir();
			string dir = Application.persistentDataPath;
			ServicesManager services = StartServices();
			Setting setting = services.GetSetting();
			Assert.Equal(1, setting.levelAI);
			Assert.Equal(1, setting.lastPuzzleId);
			Assert.True(setting.isMusic);
			Assert.True(setting.isSound);
			Assert.False(services.GetShop().isLoginFacebook);
			UserData guest = services.GetGuestData();
			Assert.Equal(0, guest.countAdsDay);
			Assert.Equal(0, guest.countFbDay);

			// Every value set here differs from the defaults asserted above, so the later checks
			// pass only if the values were read back from the folder.
			setting.levelAI = 3;
			setting.lastPuzzleId = 1234;
			setting.isMusic = false;
			setting.isSound = false;
			setting.pieceID = 2;
			setting.boardID = 1;
			setting.avatarId = 4;
			services.SetSetting(setting);
			guest.gold = 12345;
			guest.countAdsDay = 2;
			guest.lastAdsDay = 100;
			guest.countFbDay = 3;
			guest.lastFbDay = 101;
			services.SetGuestData(guest);

			// Another folder is another install: defaults again.
			NewDataDir();
			// Each call starts a separate ServicesManager on the new empty folder; getting
			// defaults shows nothing carried over from the first folder.
			Assert.Equal(1, StartServices().GetSetting().levelAI);
			Assert.True(StartServices().GetSetting().isMusic);
			Assert.Equal(0, StartServices().GetGuestData().countAdsDay);

			// Back on the first folder, a new start reads what was kept.
			Application.persistentDataPath = dir;
			ServicesManager again = StartServices();
			Setting kept = again.GetSetting();
			Assert.Equal(3, kept.levelAI);
			Assert.Equal(1234, kept.lastPuzzleId);
			Assert.False(kept.isMusic);
			Assert.False(kept.isSound);
			Assert.Equal(2, kept.pieceID);
			Assert.Equal(1, kept.boardID);
			Assert.Equal(4, kept.avatarId);
			UserData keptGuest = again.GetGuestData();
			Assert.Equal(12345, keptGuest.gold);
			Assert.Equal(2, keptGuest.countAdsDay);
			Assert.Equal(100, keptGuest.lastAdsDay);
			Assert.Equal(3, keptGuest.countFbDay);
			Assert.Equal(101, keptGuest.lastFbDay);
		}

		// What OnineDataManager is given for a guest outlives the start.
		[Fact]
		public void GuestGoldAndCountersGivenToOnlineDataAreKept()
		{
			NewDataDir();
			// The starting gold comes from a fresh start; the changes that follow add up to +500 -
			// 200 = +300, checked on the live object and again after a new start.
			int gold = StartServices().GetGuestData().gold;
			OnineDataManager data = new GameObject("OnineDataManager").AddComponent<OnineDataManager>();
			data.AddGold(500);
			data.UseGold(200);
			data.SetCountAdsDay(2);
			data.SetLastAdsDay(77);
			data.SetCountFbDay(3);
			data.SetLastFbDay(78);
			data.SetAvatarId(5);
			Assert.Equal(gold + 300, data.UserGold);

			// A new start reads the guest data back from the folder, which shows that
			// OnineDataManager's changes were kept there.
			UserData kept = StartServices().GetGuestData();
			Assert.Equal(gold + 300, kept.gold);
			Assert.Equal(2, kept.countAdsDay);
			Assert.Equal(77, kept.lastAdsDay);
			Assert.Equal(3, kept.countFbDay);
			Assert.Equal(78, kept.lastFbDay);
			Assert.Equal(5, kept.avatarID);
		}

		// QuitOnEscape quits on 0 and stays on 1.
		[Fact]
		public void DialogAnswersYesAsZeroAndNoAsOne()
		{
			INativePopup popup = new UMNativePopup();
			List<int> chosen = new List<int>();
			popup.ShowDialog("Thông báo", "Đóng ứng dụng?", chosen.Add);
			Assert.Contains(MNP.Describe(), line => line.Contains("Đóng ứng dụng?"));
			// "ok" is not an answer to a yes/no dialog, so Answer returns false and the callback
			// is not called; "no" then gives 1 and "yes" gives 0, hence { 1, 0 }.
			Assert.False(MNP.Answer("ok"));
			Assert.Empty(chosen);
			Assert.True(MNP.Answer("no"));
			popup.ShowDialog("Thông báo", "Đóng ứng dụng?", chosen.Add);
			Assert.True(MNP.Answer("yes"));
			Assert.Equal(new int[] { 1, 0 }, chosen.ToArray());
			Assert.DoesNotContain(MNP.Describe(), line => line.Contains("Đóng ứng dụng?"));
		}

		// Billing answers unpaid; only a test's own InAppStore.paid restores the three gold packs.
		[Fact]
		public void RestorePaysOnlyWhenATestSetsTheStorePaid()
		{
			NewDataDir();
			ServicesManager services = StartServices();
			services.RestorePurchase();
			// While InAppStore.paid is false, a restore shows no gold popup.
			Assert.DoesNotContain(MNP.Describe(), line => line.Contains("xu"));

			Store.InAppStore.paid = true;
			try
			{
				services.RestorePurchase();
			}
			finally
			{
				// Clearing the static flag in finally keeps a failing restore from leaving it set
				// for later tests in the collection.
				Store.InAppStore.paid = false;
			}
			List<string> shown = MNP.Describe();
			Assert.Contains(shown, line => line.Contains("10000 xu"));
			Assert.Contains(shown, line => line.Contains("25000 xu"));
			Assert.Contains(shown, line => line.Contains("35000 xu"));
			// Answering ok until Answer returns false closes every popup left open, so later
			// tests' Describe checks start clean.
			while (MNP.Answer("ok"))
			{
			}
		}
	}
}
