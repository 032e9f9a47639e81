/*
 * A borderless splash form that runs the launcher's startup chain from its constructor, before it
 * shows itself. Init records the install folder in the registry and calls checkProcessOpen, which
 * offers to end matching running processes. Next come InstallDotNet35 and InstallDotNet40, which
 * can download, run and recheck installers, and then UpdateLauncher, which reads a config choice,
 * fetches JSON and sets the two static patch URLs. DoPatch then reads the patch list, hashes local
 * files and queues mismatches. downloadItem downloads them one at a time, each finished download
 * triggering the next, and StartApp launches the target program and closes the form.
 */
namespace patcher
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Net;
	using System.Net.Cache;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Text;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using Newtonsoft.Json.Linq;

	public class wSplashScreen : Form
	{
		/// <summary>
		/// Static initializers run in textual order, so baseDirectory is set before configPath and
		/// installPath read it; moving these fields would break that.
		/// </summary>
		private static char separatorChar = Path.DirectorySeparatorChar;
		private static string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
		private static string configPath = baseDirectory + StringResources.ResourceNames.yXUEGOvN4(4782);
		/// <summary>
		/// Read once at type load; GetBriroLorPath falls back to the base directory only when the
		/// registry access throws.
		/// </summary>
		private static string installPath = GetBriroLorPath();
		private WebClient webClient = new WebClient();
		/// <summary>
		/// Each entry holds a target path, a URL and a listed checksum, built by DoPatch and later
		/// split on '?'.
		/// </summary>
		private ArrayList fileList = new ArrayList();
		/// <summary>
		/// Holds only the entries whose checksum differed; downloadItem walks it by downloadIndex.
		/// </summary>
		private ArrayList downloadList = new ArrayList();
		private int downloadIndex;
		private string launchArgument = "";
		private static string patchListUrl = "";
		private static string patchBaseUrl = "";
		/// <summary>
		/// Static, so a "No" answer in checkProcessOpen stops StartApp from launching anything for
		/// the rest of the process.
		/// </summary>
		private static bool cancelled;
		private IContainer components;
		private Label versionLabel;
		private Timer timer;
		private PictureBox loadingPictureBox;
		private Label statusLabel;
		private ProgressBar progressBar;

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
		private static extern bool ReleaseCapture();

		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId);

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
		private static extern uint GetCurrentThreadId();

		[DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
		private static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll", EntryPoint = "AttachThreadInput")]
		private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool attach);

		[DllImport("user32.dll", EntryPoint = "BringWindowToTop", SetLastError = true)]
		private static extern bool BringWindowToTop(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "BringWindowToTop", SetLastError = true)]
		private static extern bool BringWindowToTop(HandleRef hWnd);

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		private static extern bool ShowWindow(IntPtr hWnd, uint cmdShow);

		public wSplashScreen()
		{
			InitializeComponent();
			Init();
		}

		public wSplashScreen(string param)
		{
			launchArgument = param;
			InitializeComponent();
			Init();
		}

		/// <summary>
		/// The registry step is wrapped so that any failure there is ignored and startup still
		/// reaches checkProcessOpen.
		/// </summary>
		public void Init()
		{
			try
			{
				string keyName = StringResources.ResourceNames.yXUEGOvN4(36);
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(keyName, true);
				// OpenSubKey returns null for a missing key, so the key is created and then
				// reopened writable.
				if (registryKey == null)
				{
					Registry.CurrentUser.CreateSubKey(keyName);
					registryKey = Registry.CurrentUser.OpenSubKey(keyName, true);
				}
				string installedPath = (string)registryKey.GetValue(StringResources.ResourceNames.yXUEGOvN4(110));
				// The install folder is written only when no value exists yet, so an existing
				// stored value is kept.
				if (string.IsNullOrEmpty(installedPath))
				{
					registryKey.SetValue(StringResources.ResourceNames.yXUEGOvN4(136), baseDirectory);
					installedPath = (string)registryKey.GetValue(StringResources.ResourceNames.yXUEGOvN4(162));
				}
			}
			catch
			{
			}
			statusLabel.Text = "";
			// Later relative paths, such as the program StartApp launches, resolve against the
			// launcher's own folder.
			Directory.SetCurrentDirectory(baseDirectory);
			checkProcessOpen();
		}

		/// <summary>
		/// Ends the chain on every path: both patch completion and patch-list failure land here,
		/// and the form is closed whether or not a process was started.
		/// </summary>
		public void StartApp()
		{
			if (!cancelled)
			{
				try
				{
					statusLabel.Text = "";
					// A non-empty constructor argument selects the branch that appends it after a
					// fixed prefix; otherwise the program starts with no arguments.
					if (launchArgument != null && launchArgument != "")
					{
						ProcessStartInfo processStartInfo = new ProcessStartInfo();
						processStartInfo.FileName = StringResources.ResourceNames.yXUEGOvN4(188);
						processStartInfo.UseShellExecute = false;
						processStartInfo.RedirectStandardOutput = false;
						processStartInfo.RedirectStandardError = false;
						processStartInfo.Arguments = StringResources.ResourceNames.yXUEGOvN4(234) + launchArgument;
						Process.Start(processStartInfo);
					}
					else
					{
						ProcessStartInfo processStartInfo = new ProcessStartInfo();
						processStartInfo.FileName = StringResources.ResourceNames.yXUEGOvN4(244);
						processStartInfo.UseShellExecute = false;
						processStartInfo.RedirectStandardOutput = false;
						processStartInfo.RedirectStandardError = false;
						Process.Start(processStartInfo);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(290) + Environment.NewLine + ex.Message);
				}
			}
			Close();
		}

		/// <summary>
		/// Config lines have the form element + separator + value. Without replace, the first
		/// matching line's value is returned; with replace, every matching line is rewritten. If
		/// nothing matches, element + separator + defaultValue is appended, the file is written
		/// back, and defaultValue is returned.
		/// </summary>
		public static string GetConfig(string element, string defaultValue, bool replace)
		{
			bool found = false;
			List<string> lines = new List<string>();
			// A missing config file throws here; UpdateLauncher catches that and uses its fallback
			// request.
			using (StreamReader streamReader = new StreamReader(configPath))
			{
				string line;
				while ((line = streamReader.ReadLine()) != null)
				{
					lines.Add(line);
				}
			}
			for (int i = 0; i < lines.Count; i++)
			{
				if (lines[i].StartsWith(element + StringResources.ResourceNames.yXUEGOvN4(356)))
				{
					if (!replace)
					{
						// Replace strips every occurrence of element + separator from the line,
						// not just the leading one.
						return lines[i].Replace(element + StringResources.ResourceNames.yXUEGOvN4(362), "");
					}
					found = true;
					lines[i] = element + StringResources.ResourceNames.yXUEGOvN4(368) + defaultValue;
				}
			}
			if (!found)
			{
				lines.Add(element + StringResources.ResourceNames.yXUEGOvN4(374) + defaultValue);
			}
			File.WriteAllLines(configPath, lines.ToArray());
			return defaultValue;
		}

		/// <summary>
		/// The value read from config picks one of five endpoints. Each appends the current time
		/// formatted with its own pattern, reads a JSON body, and takes patchBaseUrl and
		/// patchListUrl from two of its keys.
		/// </summary>
		public void UpdateLauncher()
		{
			try
			{
				try
				{
					progressBar.Visible = false;
					// Passing replace=false still appends the default line when the key is absent,
					// so the first run both creates the entry and uses its default.
					if (GetConfig(StringResources.ResourceNames.yXUEGOvN4(380), StringResources.ResourceNames.yXUEGOvN4(392), false) == StringResources.ResourceNames.yXUEGOvN4(408))
					{
						WebRequest webRequest = WebRequest.Create(StringResources.ResourceNames.yXUEGOvN4(434) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(542)));
						// 1800000 ms is a 30-minute timeout.
						webRequest.Timeout = 1800000;
						webRequest.UseDefaultCredentials = true;
						webRequest.Proxy.Credentials = webRequest.Credentials;
						WebResponse response = webRequest.GetResponse();
						StreamReader streamReader = new StreamReader(response.GetResponseStream());
						string json = streamReader.ReadToEnd();
						JObject jObject = JObject.Parse(json);
						wSplashScreen.patchBaseUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(574)];
						wSplashScreen.patchListUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(602)];
					}
					else if (GetConfig(StringResources.ResourceNames.yXUEGOvN4(638), StringResources.ResourceNames.yXUEGOvN4(650), false) == StringResources.ResourceNames.yXUEGOvN4(666))
					{
						WebRequest webRequest = WebRequest.Create(StringResources.ResourceNames.yXUEGOvN4(674) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(778)));
						webRequest.Timeout = 1800000;
						webRequest.UseDefaultCredentials = true;
						webRequest.Proxy.Credentials = webRequest.Credentials;
						WebResponse response = webRequest.GetResponse();
						StreamReader streamReader = new StreamReader(response.GetResponseStream());
						string json = streamReader.ReadToEnd();
						JObject jObject = JObject.Parse(json);
						wSplashScreen.patchBaseUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(810)];
						wSplashScreen.patchListUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(838)];
					}
					else if (GetConfig(StringResources.ResourceNames.yXUEGOvN4(874), StringResources.ResourceNames.yXUEGOvN4(886), false) == StringResources.ResourceNames.yXUEGOvN4(902))
					{
						WebRequest webRequest = WebRequest.Create(StringResources.ResourceNames.yXUEGOvN4(914) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(1030)));
						webRequest.Timeout = 1800000;
						webRequest.UseDefaultCredentials = true;
						webRequest.Proxy.Credentials = webRequest.Credentials;
						WebResponse response = webRequest.GetResponse();
						StreamReader streamReader = new StreamReader(response.GetResponseStream());
						string json = streamReader.ReadToEnd();
						JObject jObject = JObject.Parse(json);
						wSplashScreen.patchBaseUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1062)];
						wSplashScreen.patchListUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1090)];
					}
					else if (GetConfig(StringResources.ResourceNames.yXUEGOvN4(1126), StringResources.ResourceNames.yXUEGOvN4(1138), false) == StringResources.ResourceNames.yXUEGOvN4(1154))
					{
						WebRequest webRequest = WebRequest.Create(StringResources.ResourceNames.yXUEGOvN4(1166) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(1282)));
						webRequest.Timeout = 1800000;
						webRequest.UseDefaultCredentials = true;
						webRequest.Proxy.Credentials = webRequest.Credentials;
						WebResponse response = webRequest.GetResponse();
						StreamReader streamReader = new StreamReader(response.GetResponseStream());
						string json = streamReader.ReadToEnd();
						JObject jObject = JObject.Parse(json);
						wSplashScreen.patchBaseUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1314)];
						wSplashScreen.patchListUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1342)];
					}
					else
					{
						WebRequest webRequest = WebRequest.Create(StringResources.ResourceNames.yXUEGOvN4(1378) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(1478)));
						webRequest.Timeout = 1800000;
						webRequest.UseDefaultCredentials = true;
						webRequest.Proxy.Credentials = webRequest.Credentials;
						WebResponse response = webRequest.GetResponse();
						StreamReader streamReader = new StreamReader(response.GetResponseStream());
						string json = streamReader.ReadToEnd();
						JObject jObject = JObject.Parse(json);
						wSplashScreen.patchBaseUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1510)];
						wSplashScreen.patchListUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1538)];
					}
				}
				catch
				{
					WebRequest webRequest = WebRequest.Create(StringResources.ResourceNames.yXUEGOvN4(1574) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(1674)));
					webRequest.Timeout = 1800000;
					webRequest.UseDefaultCredentials = true;
					webRequest.Proxy.Credentials = webRequest.Credentials;
					WebResponse response = webRequest.GetResponse();
					StreamReader streamReader = new StreamReader(response.GetResponseStream());
					string json = streamReader.ReadToEnd();
					JObject jObject = JObject.Parse(json);
					wSplashScreen.patchBaseUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1706)];
					wSplashScreen.patchListUrl = (string)jObject[StringResources.ResourceNames.yXUEGOvN4(1734)];
				}
			}
			finally
			{
				DoPatch();
			}
		}

		/// <summary>
		/// Patch-list lines are split on ':'. The first field is a '/'-separated path relative to
		/// the base directory, and the second is its checksum. For example, "data/a.bin:abc" maps
		/// to baseDirectory + "data\a.bin" on Windows, with URL patchBaseUrl + "data/a.bin".
		/// </summary>
		public void DoPatch()
		{
			StreamReader streamReader = null;
			try
			{
				streamReader = GetStreamReader(wSplashScreen.patchListUrl);
			}
			catch
			{
				// If the patch list cannot be opened, nothing is updated and the app starts
				// directly.
				StartApp();
				return;
			}
			while (streamReader.Peek() >= 0)
			{
				string line = streamReader.ReadLine();
				string[] fields = line.Split(new char[]
				{
					':'
				});
				// Lines with fewer than two fields are skipped; any fields after the second are
				// ignored.
				if (fields.Length < 2)
				{
					continue;
				}
				string filePath = baseDirectory + fields[0].Replace('/', separatorChar);
				// Entries that resolve outside the base directory, for example through "..", are
				// dropped before being queued.
				if (!IsUnderBaseDirectory(filePath))
				{
					continue;
				}
				string fileUrl = wSplashScreen.patchBaseUrl + fields[0];
				this.fileList.Add(string.Concat(new string[]
				{
					filePath,
					StringResources.ResourceNames.yXUEGOvN4(1770),
					fileUrl,
					StringResources.ResourceNames.yXUEGOvN4(1776),
					fields[1]
				}));
			}
			streamReader.Close();
			// Scans every file under the base directory against the listed paths; files whose path
			// contains either of the two marker strings count as listed.
			string[] files = Directory.GetFiles(baseDirectory, StringResources.ResourceNames.yXUEGOvN4(1782), SearchOption.AllDirectories);
			string[] listedEntries = (string[])this.fileList.ToArray(typeof(string));
			for (int i = 0; i < files.Length; i++)
			{
				bool listed = false;
				for (int j = 0; j < listedEntries.Length; j++)
				{
					string listedPath = listedEntries[j].Split(new char[]
					{
						'?'
					})[0].Replace('/', separatorChar);
					if (files[i] == listedPath || files[i].Contains(StringResources.ResourceNames.yXUEGOvN4(1792)) || files[i].Contains(StringResources.ResourceNames.yXUEGOvN4(1836)))
					{
						listed = true;
					}
				}
				if (!listed)
				{
					try
					{
						File.Exists(files[i]);
					}
					catch (Exception ex)
					{
						string message = ex.Message;
					}
				}
			}
			string[] entries = (string[])this.fileList.ToArray(typeof(string));
			foreach (string entry in entries)
			{
				string[] fields = entry.Split(new char[]
				{
					'?'
				});
				string filePath = fields[0];
				string fileUrl = fields[1];
				string listedChecksum = fields[2];
				// CheckSum returns an empty string for a missing or unreadable file, so any
				// non-empty listed checksum marks it for download.
				string checksum = wSplashScreen.CheckSum(filePath);
				if (checksum != listedChecksum)
				{
					// Paths containing either marker string are downloaded only when the file is
					// missing; all other mismatched files are always re-downloaded.
					if (!filePath.Contains(StringResources.ResourceNames.yXUEGOvN4(1846)) && !filePath.Contains(StringResources.ResourceNames.yXUEGOvN4(1870)) || !File.Exists(filePath))
					{
						this.downloadList.Add(filePath + StringResources.ResourceNames.yXUEGOvN4(1894) + fileUrl);
					}
				}
			}
			downloadItem();
		}

		/// <summary>
		/// One download runs at a time. Each completion event calls this method again, and the last
		/// call, once downloadIndex reaches the count, hands off to StartApp. An empty list
		/// therefore starts the app at once.
		/// </summary>
		public void downloadItem()
		{
			if (downloadIndex >= downloadList.Count)
			{
				StartApp();
				return;
			}
			// Removing the handler before adding it keeps exactly one subscription even though
			// this method runs once per file.
			webClient.DownloadFileCompleted -= webClient_DownloadFileCompleted;
			webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;
			// The index is advanced before the download starts, so a skipped or failed entry is
			// never retried.
			string item = (string)this.downloadList[this.downloadIndex++];
			string[] fields = item.Split(new char[]
			{
				'?'
			});
			string filePath = fields[0];
			string fileUrl = fields[1];
			// The file is saved to a destination derived from the listed path by two string
			// replacements, so it may differ from filePath; both paths must lie under the base
			// directory.
			string destination = filePath.Replace(StringResources.ResourceNames.yXUEGOvN4(1938), "").Replace(StringResources.ResourceNames.yXUEGOvN4(1950), StringResources.ResourceNames.yXUEGOvN4(1970));
			if (!IsUnderBaseDirectory(filePath) || !IsUnderBaseDirectory(destination))
			{
				downloadItem();
				return;
			}
			try
			{
				if (!Directory.Exists(Path.GetDirectoryName(filePath)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(filePath));
				}
				// The current time is appended to the URL so that each request differs.
				webClient.DownloadFileAsync(new Uri(fileUrl + StringResources.ResourceNames.yXUEGOvN4(1900) + DateTime.Now.ToString(StringResources.ResourceNames.yXUEGOvN4(1906))), destination);
			}
			catch (Exception ex)
			{
				Console.Write(string.Concat(new string[]
				{
					StringResources.ResourceNames.yXUEGOvN4(1996),
					fileUrl,
					StringResources.ResourceNames.yXUEGOvN4(2054),
					filePath,
					ex.StackTrace
				}));
				// A synchronous failure moves straight to the next entry; asynchronous errors also
				// move on, because the completion handler ignores e.Error.
				downloadItem();
			}
		}

		/// <summary>
		/// The response is decoded with the system's default ANSI code page.
		/// </summary>
		public static StreamReader GetStreamReader(string url)
		{
			HttpRequestCachePolicy cachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.CachePolicy = cachePolicy;
			httpWebRequest.Proxy = null;
			httpWebRequest.Timeout = 1;
			// The response comes from this second request, which is created without the cache
			// policy, proxy and timeout set on the first.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			return new StreamReader(response.GetResponseStream(), Encoding.Default);
		}

		private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			downloadItem();
		}

		/// <summary>
		/// Example: with base "C:\Game", root becomes "C:\Game\". "C:\Game\..\x" resolves to "C:\x"
		/// and is rejected, and the trailing separator keeps "C:\GameOther\f" from passing. Invalid
		/// paths make GetFullPath throw, which returns false.
		/// </summary>
		private static bool IsUnderBaseDirectory(string path)
		{
			try
			{
				string root = Path.GetFullPath(baseDirectory);
				if (!root.EndsWith(separatorChar.ToString()))
				{
					root += separatorChar;
				}
				return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
			}
			catch
			{
				return false;
			}
		}

		public static string GetBriroLorPath()
		{
			string path = "";
			try
			{
				string keyName = StringResources.ResourceNames.yXUEGOvN4(2066);
				// The key is created before it is opened, so OpenSubKey does not return null here;
				// a missing value casts to a null string.
				Registry.CurrentUser.CreateSubKey(keyName);
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(keyName, true);
				path = (string)registryKey.GetValue(StringResources.ResourceNames.yXUEGOvN4(2140));
			}
			catch
			{
				path = AppDomain.CurrentDomain.BaseDirectory;
			}
			return path;
		}

		/// <summary>
		/// This is both the entry point and the retry point. A missing or wrongly sized installer
		/// is downloaded and the completion handler calls this method again. A present installer of
		/// the expected size is run and waited on, and the registry key is checked again. Either
		/// way the chain continues to InstallDotNet40 only once the key exists.
		/// </summary>
		public void InstallDotNet35()
		{
			string installerPath = installPath + StringResources.ResourceNames.yXUEGOvN4(2166) + separatorChar + StringResources.ResourceNames.yXUEGOvN4(2186);
			string installerUrl = StringResources.ResourceNames.yXUEGOvN4(2218);
			// The exact byte length the cached installer file must have; any other length triggers
			// a fresh download.
			long installerSize = 242743296L;
			string keyName = StringResources.ResourceNames.yXUEGOvN4(2340);
			// When the environment variable contains the given text past its first character, part
			// of the registry key name is replaced before the lookup.
			if (Environment.GetEnvironmentVariable(StringResources.ResourceNames.yXUEGOvN4(2438)).IndexOf(StringResources.ResourceNames.yXUEGOvN4(2486)) > 0)
			{
				keyName = keyName.Replace(StringResources.ResourceNames.yXUEGOvN4(2494), StringResources.ResourceNames.yXUEGOvN4(2534));
			}
			RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
			if (registryKey == null)
			{
				try
				{
					if (!File.Exists(installerPath) || new FileInfo(installerPath).Length != installerSize)
					{
						progressBar.Visible = true;
						// The progress handler is added on every download attempt, and this method
						// never removes it.
						webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
						webClient.DownloadFileCompleted += webClientDotnet35_DownloadFileCompleted;
						if (!Directory.Exists(Path.GetDirectoryName(installerPath)))
						{
							Directory.CreateDirectory(Path.GetDirectoryName(installerPath));
						}
						statusLabel.Text = StringResources.ResourceNames.yXUEGOvN4(2598);
						webClient.DownloadFileAsync(new Uri(installerUrl), installerPath);
					}
					else
					{
						statusLabel.Text = StringResources.ResourceNames.yXUEGOvN4(2662);
						Process process = Process.Start(installerPath);
						process.WaitForExit();
						registryKey = Registry.LocalMachine.OpenSubKey(keyName);
						if (registryKey == null)
						{
							MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(2724) + Environment.NewLine + StringResources.ResourceNames.yXUEGOvN4(2812), StringResources.ResourceNames.yXUEGOvN4(2932));
							// Application.Exit is called when the install did not produce the key,
							// so patching never runs.
							Application.Exit();
						}
						else
						{
							InstallDotNet40();
						}
					}
					return;
				}
				catch
				{
					MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(2968), StringResources.ResourceNames.yXUEGOvN4(3062));
					return;
				}
			}
			InstallDotNet40();
		}

		/// <summary>
		/// The handler is removed first so it cannot fire for the patch downloads that follow on
		/// the same WebClient.
		/// </summary>
		public void webClientDotnet35_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			webClient.DownloadFileCompleted -= webClientDotnet35_DownloadFileCompleted;
			if (e.Error != null || e.Cancelled)
			{
				MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(2968), StringResources.ResourceNames.yXUEGOvN4(3062));
				return;
			}
			InstallDotNet35();
		}

		/// <summary>
		/// Mirrors InstallDotNet35 with its own path, URL, size and key, and continues to
		/// UpdateLauncher once the key exists.
		/// </summary>
		public void InstallDotNet40()
		{
			string installerPath = installPath + StringResources.ResourceNames.yXUEGOvN4(3098) + separatorChar + StringResources.ResourceNames.yXUEGOvN4(3118);
			string installerUrl = StringResources.ResourceNames.yXUEGOvN4(3176);
			long installerSize = 50449456L;
			string keyName = StringResources.ResourceNames.yXUEGOvN4(3324);
			if (Environment.GetEnvironmentVariable(StringResources.ResourceNames.yXUEGOvN4(3418)).IndexOf(StringResources.ResourceNames.yXUEGOvN4(3466)) > 0)
			{
				keyName = keyName.Replace(StringResources.ResourceNames.yXUEGOvN4(3474), StringResources.ResourceNames.yXUEGOvN4(3514));
			}
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(keyName);
			if (registryKey == null)
			{
				try
				{
					if (!File.Exists(installerPath) || new FileInfo(installerPath).Length != installerSize)
					{
						progressBar.Visible = true;
						webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
						webClient.DownloadFileCompleted += webClientDotnet40_DownloadFileCompleted;
						if (!Directory.Exists(Path.GetDirectoryName(installerPath)))
						{
							Directory.CreateDirectory(Path.GetDirectoryName(installerPath));
						}
						statusLabel.Text = StringResources.ResourceNames.yXUEGOvN4(3578);
						webClient.DownloadFileAsync(new Uri(installerUrl), installerPath);
					}
					else
					{
						statusLabel.Text = StringResources.ResourceNames.yXUEGOvN4(3642);
						Process process = Process.Start(installerPath);
						process.WaitForExit();
						registryKey = Registry.LocalMachine.OpenSubKey(keyName);
						if (registryKey == null)
						{
							MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(3704) + Environment.NewLine + StringResources.ResourceNames.yXUEGOvN4(3792), StringResources.ResourceNames.yXUEGOvN4(3912));
							Application.Exit();
						}
						else
						{
							UpdateLauncher();
						}
					}
					return;
				}
				catch
				{
					MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(3948), StringResources.ResourceNames.yXUEGOvN4(4042));
					return;
				}
			}
			UpdateLauncher();
		}

		public void webClientDotnet40_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null || e.Cancelled)
			{
				webClient.DownloadFileCompleted -= webClientDotnet40_DownloadFileCompleted;
				MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(3948), StringResources.ResourceNames.yXUEGOvN4(4042));
				return;
			}
			// The handler is removed only after InstallDotNet40 returns; the downloads that call
			// starts finish later, so they do not reach this handler.
			InstallDotNet40();
			webClient.DownloadFileCompleted -= webClientDotnet40_DownloadFileCompleted;
		}

		/// <summary>
		/// For each process whose name contains either of two strings, the user is asked whether to
		/// end it. "Yes" kills it; "No" sets cancelled and closes the app. Any exception, such as a
		/// denied kill, ends the scan silently. InstallDotNet35 is called in every case, but
		/// StartApp checks cancelled.
		/// </summary>
		public void checkProcessOpen()
		{
			try
			{
				Process[] processes = Process.GetProcesses();
				for (int i = 0; i < processes.Length; i++)
				{
					Process process = processes[i];
					if (!cancelled && process.ProcessName.Contains(StringResources.ResourceNames.yXUEGOvN4(4078)))
					{
						if (MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(4116), StringResources.ResourceNames.yXUEGOvN4(4226), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							process.Kill();
						}
						else
						{
							cancelled = true;
							Close();
							Application.Exit();
						}
					}
					else if (!cancelled && process.ProcessName.Contains(StringResources.ResourceNames.yXUEGOvN4(4262)))
					{
						if (MessageBox.Show(StringResources.ResourceNames.yXUEGOvN4(4300), StringResources.ResourceNames.yXUEGOvN4(4410), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							process.Kill();
						}
						else
						{
							cancelled = true;
							Close();
							Application.Exit();
						}
					}
				}
			}
			catch
			{
			}
			InstallDotNet35();
		}

		public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			progressBar.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// MD5 yields 16 bytes; each is formatted with the format string from yXUEGOvN4(4446),
		/// lowercased and concatenated.
		/// </summary>
		public static string MD5(string strData)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] bytes = Encoding.UTF8.GetBytes(strData);
			bytes = md5.ComputeHash(bytes);
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				byte value = bytes[i];
				stringBuilder.Append(value.ToString(StringResources.ResourceNames.yXUEGOvN4(4446)).ToLower());
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The file is read as text and re-encoded as UTF-8 before hashing, so the hash is of the
		/// decoded text rather than the raw bytes; listed checksums match only if they were made
		/// the same way.
		/// </summary>
		public static string CheckSum(string filename)
		{
			string result = string.Empty;
			try
			{
				// FileShare.ReadWrite lets the file be read even while another process has it open
				// for writing.
				FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				StreamReader streamReader = new StreamReader(fileStream);
				string data = streamReader.ReadToEnd();
				streamReader.Close();
				result = wSplashScreen.MD5(data);
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// 161 is WM_NCLBUTTONDOWN and 2 is HTCAPTION, so pressing the left button anywhere on the
		/// borderless form drags it like a title bar.
		/// </summary>
		private void wSplashScreen_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ReleaseCapture();
				SendMessage(this.Handle, 161, 2, 0);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the 399×200 borderless, centered, taskbar-hidden form with a background image,
		/// version and status labels, a loading picture and a progress bar that stays hidden until
		/// an installer download starts, and wires the drag handler.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(wSplashScreen));
			versionLabel = new Label();
			timer = new Timer(components);
			loadingPictureBox = new PictureBox();
			statusLabel = new Label();
			progressBar = new ProgressBar();
			((ISupportInitialize)loadingPictureBox).BeginInit();
			base.SuspendLayout();
			versionLabel.AutoSize = true;
			versionLabel.BackColor = Color.Transparent;
			versionLabel.Font = new Font(StringResources.ResourceNames.yXUEGOvN4(4454), 9f, FontStyle.Bold, GraphicsUnit.Point, 222);
			versionLabel.ForeColor = Color.White;
			versionLabel.Location = new Point(326, 143);
			versionLabel.Name = StringResources.ResourceNames.yXUEGOvN4(4470);
			versionLabel.Size = new Size(39, 14);
			versionLabel.TabIndex = 2;
			versionLabel.Text = StringResources.ResourceNames.yXUEGOvN4(4514);
			versionLabel.TextAlign = ContentAlignment.TopRight;
			loadingPictureBox.BackColor = Color.Transparent;
			loadingPictureBox.Image = (Image)componentResourceManager.GetObject(StringResources.ResourceNames.yXUEGOvN4(4534));
			loadingPictureBox.Location = new Point(176, 111);
			loadingPictureBox.Name = StringResources.ResourceNames.yXUEGOvN4(4572);
			loadingPictureBox.Size = new Size(30, 30);
			loadingPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			loadingPictureBox.TabIndex = 4;
			loadingPictureBox.TabStop = false;
			statusLabel.BackColor = Color.Transparent;
			statusLabel.Font = new Font(StringResources.ResourceNames.yXUEGOvN4(4598), 10f, FontStyle.Regular, GraphicsUnit.Point, 222);
			statusLabel.ForeColor = Color.White;
			statusLabel.Location = new Point(68, 144);
			statusLabel.Name = StringResources.ResourceNames.yXUEGOvN4(4614);
			statusLabel.Size = new Size(240, 23);
			statusLabel.TabIndex = 5;
			statusLabel.Text = StringResources.ResourceNames.yXUEGOvN4(4636);
			statusLabel.TextAlign = ContentAlignment.MiddleCenter;
			progressBar.Location = new Point(24, 173);
			progressBar.Name = StringResources.ResourceNames.yXUEGOvN4(4648);
			progressBar.Size = new Size(341, 15);
			progressBar.Style = ProgressBarStyle.Continuous;
			progressBar.TabIndex = 6;
			progressBar.Visible = false;
			base.AutoScaleMode = AutoScaleMode.None;
			base.BackgroundImage = Properties.Resources.LogoImage();
			base.BackgroundImageLayout = ImageLayout.None;
			base.ClientSize = new Size(399, 200);
			base.Controls.Add(progressBar);
			base.Controls.Add(statusLabel);
			base.Controls.Add(loadingPictureBox);
			base.Controls.Add(versionLabel);
			base.Cursor = Cursors.AppStarting;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Icon = (Icon)componentResourceManager.GetObject(StringResources.ResourceNames.yXUEGOvN4(4676));
			base.Name = StringResources.ResourceNames.yXUEGOvN4(4700);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = StringResources.ResourceNames.yXUEGOvN4(4730);
			base.MouseDown += wSplashScreen_MouseDown;
			((ISupportInitialize)loadingPictureBox).EndInit();
			base.ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
