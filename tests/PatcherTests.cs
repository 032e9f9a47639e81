using System.IO;
using System.Reflection;
using patcher;
using Xunit;

public class PatcherTests
{
	[Fact]
	public void GetConfigWritesReplacesAndReadsBack()
	{
		string path = Path.GetTempFileName();
		typeof(wSplashScreen).GetField("configPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, path);
		wSplashScreen.GetConfig("server", "1", true);
		wSplashScreen.GetConfig("server", "2", true);
		Assert.Equal("2", wSplashScreen.GetConfig("server", "9", false));
		Assert.Single(File.ReadAllLines(path));
	}

	[Fact]
	public void CheckSumMatchesListedMd5OnlyForUnchangedFile()
	{
		string same = Path.GetTempFileName(), changed = Path.GetTempFileName();
		File.WriteAllText(same, "patch data");
		File.WriteAllText(changed, "patch data 2");
		string listed = wSplashScreen.MD5("patch data");
		Assert.Equal(listed, wSplashScreen.CheckSum(same));
		Assert.NotEqual(listed, wSplashScreen.CheckSum(changed));
	}
}
