/*
 * Checks two library pieces outside the scene loop: the event posting of gameController and the
 * round trip of PromoAppContainer between XML text, a file and memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void PostEventHandsItsValueToTheListenersAndNullWithoutOne()
	{
		var behaviour = new gameController();
		var got = new List<object>();
		behaviour.RegisterListener(EventID.None, got.Add);
		behaviour.PostEvent(EventID.None, 5);
		// Posting without a value hands the listener null.
		behaviour.PostEvent(EventID.None);
		Assert.Equal(new object[] { 5, null }, got);
	}

	[Fact]
	public void PromoAppsSavedLoadedAndReadFromTextAreTheSame()
	{
		string Apps(PromoAppContainer c) => string.Join(";", c.PromoApps.Select(a => $"{a.AppName}|{a.AppImageUri}|{a.AppID}|{a.AppDescription}"));
		// The served list is read from the Android promo XML copied beside the test binaries.
		var served = PromoAppContainer.LoadFromText(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "www/MoblieServices/Unity/GIF/PromoApp_Android.xml")));
		var path = Path.GetTempFileName();
		served.Save(path);
		Assert.Equal(4, PromoAppContainer.Load(path).PromoApps.Count);
		Assert.Equal(Apps(served), Apps(PromoAppContainer.Load(path)));
		Assert.Equal(Apps(served), Apps(PromoAppContainer.LoadFromText(File.ReadAllText(path))));
	}
}
