/*
 * Drives the patcher's wSplashScreen through reflection. It points the private static config path
 * at a temp file, checks that MD5 of a string agrees with CheckSum of a file holding it, and runs
 * the patch steps against a one-shot local HTTP server. Splash builds the form without its
 * constructor and fills in the fields those steps use. Static fields set for a test outlive it, so
 * cancelled is reset in finally.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using patcher;
using Xunit;

public class PatcherTests
{
	[Fact]
	public void GetConfigWritesReplacesAndReadsBack()
	{
		string path = Path.GetTempFileName();
		// configPath is private and static, so it is set through reflection with a null target,
		// and GetConfig then works on the temp file.
		typeof(wSplashScreen).GetField("configPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, path);
		wSplashScreen.GetConfig("server", "1", true);
		wSplashScreen.GetConfig("server", "2", true);
		Assert.Equal("2", wSplashScreen.GetConfig("server", "9", false));
		// Two writes of the same key leave one line, which shows the second write replaced the
		// first.
		Assert.Single(File.ReadAllLines(path));
	}

	[Fact]
	public void CheckSumMatchesListedMd5OnlyForUnchangedFile()
	{
		string same = Path.GetTempFileName(), changed = Path.GetTempFileName();
		File.WriteAllText(same, "patch data");
		File.WriteAllText(changed, "patch data 2");
		// The MD5 of the content as a string must equal CheckSum of the file that holds the same
		// text.
		string listed = wSplashScreen.MD5("patch data");
		Assert.Equal(listed, wSplashScreen.CheckSum(same));
		Assert.NotEqual(listed, wSplashScreen.CheckSum(changed));
	}

	[Fact]
	public void PatchingGoesOnToStartAppPastABlankListLineAndADownloadThatCannotStart()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		// Answers only the first request, with a one-byte body of a newline, so the patch list is
		// a single blank line.
		server.BeginGetContext(r =>
		{
			HttpListenerResponse response = server.EndGetContext(r).Response;
			response.OutputStream.Write(new byte[] { (byte)'\n' }, 0, 1);
			response.Close();
		}, null);
		Set(null, "patchListUrl", url);
		// Both are static fields of wSplashScreen, so a null target is passed.
		Set(null, "cancelled", true);
		try
		{
			// StartApp closes the splash once patching is over.
			wSplashScreen blankLine = Splash();
			blankLine.DoPatch();
			Assert.True(blankLine.IsDisposed);
			wSplashScreen badAddress = Splash();
			((ArrayList)Get(badAddress, "downloadList")).Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "patchtest.bin") + "?no address");
			badAddress.downloadItem();
			Assert.True(badAddress.IsDisposed);
		}
		finally
		{
			Set(null, "cancelled", false);
			server.Close();
		}
	}

	// The splash form without its constructor, whose start-up steps rest on hidden strings.
	static wSplashScreen Splash()
	{
		// GetUninitializedObject allocates the object without running any constructor. Invoking
		// Form's parameterless constructor on it afterwards sets up the base form state.
		wSplashScreen splash = (wSplashScreen)FormatterServices.GetUninitializedObject(typeof(wSplashScreen));
		typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(splash, null);
		Set(splash, "webClient", new WebClient());
		Set(splash, "fileList", new ArrayList());
		Set(splash, "downloadList", new ArrayList());
		return splash;
	}

	static FieldInfo Field(string name)
	{
		// Searches non-public instance and static fields alike, so Get and Set serve both kinds;
		// static fields take a null target.
		return typeof(wSplashScreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
	}

	static object Get(object target, string name) { return Field(name).GetValue(target); }

	static void Set(object target, string name, object value) { Field(name).SetValue(target, value); }
}
