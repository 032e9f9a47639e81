/*
 * Exercises GlobalClass helpers and the localization and JSON libraries against real files written
 * to fresh temp directories: config read and rewrite, an encrypt/decrypt round trip, file MD5,
 * game config lookup from a language XML, message translation, and JSON parsing. Tests that assign
 * GlobalClass static paths share one xUnit collection, so they never run in parallel with each
 * other.
 */
using System;
using System.Globalization;
using System.IO;
using Facebook;
using GGOnlineLib.Localization;
using LanlaRel;
using Xunit;

// GlobalClass keeps its settings in static fields: tests that set them share this collection.
[Collection("GlobalClass")]
public class CommonTests
{
    /// <summary>
    /// Gives each test its own uniquely named directory under the temp path, so tests never see
    /// each other's files. The path ends in a separator so callers can append a file name by plain
    /// concatenation.
    /// </summary>
    private static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void ConfigSetThenRead()
    {
        GlobalClass.ConfigFile = TempDir() + "config.cfg";
        File.WriteAllLines(GlobalClass.ConfigFile, new[] { "modeX=1", "mode=normal" });
        // With the third argument true, GetConfig writes "debug" and returns it. The next call
        // then reads "debug" back and ignores its default "normal".
        Assert.Equal("debug", GlobalClass.GetConfig("mode", "debug", true));
        Assert.Equal("debug", GlobalClass.GetConfig("mode", "normal"));
        // Only the "mode" line is replaced, in place and in order; "modeX=1" shows that a key
        // which merely starts with "mode" is left alone.
        Assert.Equal(new[] { "modeX=1", "mode=debug" }, File.ReadAllLines(GlobalClass.ConfigFile));
    }

    [Fact]
    public void EncryptDecrypt()
    {
        // The values the launcher's remember-me passes (wlogin.xaml.cs).
        string c = GlobalClass.Encrypt("alice", "<USER_PASSPHRASE>", "<USER_SALT>", "<USER_IV_000000>");
        // The same passphrase, salt and IV must restore the plaintext.
        Assert.Equal("alice", GlobalClass.Decrypt(c, "<USER_PASSPHRASE>", "<USER_SALT>", "<USER_IV_000000>"));
        // Decrypting with a different passphrase, salt and IV must not give back the plaintext.
        Assert.NotEqual("alice", GlobalClass.Decrypt(c, "<PASS_PASSPHRASE>", "<PASS_SALT>", "<PASS_IV_000000>"));
    }

    [Fact]
    public void MD5OfFile()
    {
        string file = TempDir() + "a.txt";
        File.WriteAllText(file, "abc");
        // The expected value is the uppercase hex MD5 digest of the three bytes written. A missing
        // file yields "ERROR" instead of throwing.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", GlobalClass.GetMD5HashFromFile(file));
        Assert.Equal("ERROR", GlobalClass.GetMD5HashFromFile(file + ".missing"));
    }

    [Fact]
    public void GameConfigByID()
    {
        // BaseDirectory is static and shared, and GetGameConfigByGameID reads from
        // resources/languages beneath it.
        GlobalClass.BaseDirectory = TempDir();
        string lang = Path.Combine(GlobalClass.BaseDirectory, "resources", "languages");
        Directory.CreateDirectory(lang);
        string fields = "";
        // Emits one element per GameDetailConfig property, so the XML keeps matching the class.
        // Each element holds the property name plus "7", except GameID, which is "7" so that the
        // lookup for ID 7 finds it.
        foreach (var p in typeof(GameDetailConfig).GetProperties())
            fields += "<" + p.Name + ">" + (p.Name == "GameID" ? "7" : p.Name + "7") + "</" + p.Name + ">";
        // The file name is the language code followed by "_GameConfig.xml", which is where the
        // lookup for "TH-th" reads.
        File.WriteAllText(Path.Combine(lang, "TH-th_GameConfig.xml"), "<Games><Game>" + fields + "</Game></Games>");
        var game = Assert.Single(GlobalClass.GetGameConfigByGameID(7, "TH-th"));
        Assert.Equal("GameName7", game.GameName);
        Assert.Equal("hasGender7", game.hasGender);
        // An ID with no matching Game gives an empty result, not an error.
        Assert.Empty(GlobalClass.GetGameConfigByGameID(8, "TH-th"));
    }

    [Fact]
    public void TranslateFromLanguageFile()
    {
        string file = TempDir() + "EN-us_Message.xml";
        File.WriteAllText(file, "<Messages><pLogin_Alert_AuthenError Header=\"Sign in\" Content=\"Wrong password\" /></Messages>");
        CultureInfo culture = new CultureInfo("en-US");
        // A dictionary is registered for a culture, and once the context culture is set to it,
        // LanguageDictionary.Current resolves to that dictionary.
        LanguageDictionary.RegisterDictionary(culture, new XmlLanguageDictionary(file));
        LanguageContext.Instance.Culture = culture;
        Assert.Equal("Wrong password", LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"));
        // A key absent from the file translates to null rather than throwing.
        Assert.Null(LanguageDictionary.Current.Translate<string>("pLogin_Alert_Missing", "Content"));
    }

    [Fact]
    public void JsonFromPatchSetting()
    {
        JSONObject job = JSONObject.CreateFromString("{\"PatchURL\":\"http://127.0.0.1/patch/\",\"PatchVersionURL\":\"http://127.0.0.1/v.dat\",\"Member\":[{\"ClientName\":\"a\"}]}");
        Assert.Equal("http://127.0.0.1/patch/", job.Dictionary["PatchURL"].String);
        Assert.Equal("a", job.Dictionary["Member"].Array[0].Dictionary["ClientName"].String);
        // Truncated JSON must throw; any exception type is accepted.
        Assert.ThrowsAny<Exception>(() => JSONObject.CreateFromString("{\"PatchURL\": "));
    }
}
