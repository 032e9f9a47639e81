/*
 * Holds the launcher's process-wide state in static fields and offers static helpers that use it.
 * The helpers read and write a key=value config file, encrypt and decrypt strings, find the
 * client's public IP and country from web services, and build a machine fingerprint from BIOS,
 * board and MAC values cleaned by replaceMachineStr. Other helpers load game lists, game settings
 * and hash lists from XML files under BaseDirectory, and track downloads in per-game XML logs.
 * CheckFileDownload reads back the log that CreateLogFileDownload writes. The rest creates and
 * removes shortcuts and converts images to and from Base64. GetConfig needs ConfigFile to be set
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Reflection;
using System.Data;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Management;
using System.Net.Cache;
using System.Windows.Media.Imaging;

namespace LanlaRel
{
    public class GlobalClass
    {
        /// <summary>
        /// Session values shared by every caller through static fields; nothing here locks them, so
        /// they are plain global state read and written from anywhere in the process.
        /// </summary>
        public static String UserName = "", UsernameAtSSO = "", Password = "", Channel = "";
        /// <summary>
        /// getClientIP fills these: ClientIP always, and ClientIP80 and ClientIP20000 only on its
        /// debug path.
        /// </summary>
        public static String ClientIP = "", ClientIP80 = "", ClientIP20000 = "";
        public static String userCountry = "";

        public static String PFUserID = "";
        public static int PFUserNo = -1;
        public static String SessionID = "";

        public static int _PermissionID = -1;

        public static String CountryCode = "";
        public static int FromAppID = 36;
        public static int FromGameID = -1;
        public static int SelectGameID = -1;

        // ProductVersion
        public static String ProductVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();

        // BaseDirectory 
        public static String BaseDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Appended between folder names when paths are built by string concatenation below;
        /// BaseDirectory already ends with a separator, so no separator is placed after it.
        /// </summary>
        public static String PathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();

        // MachineID
        public static String MachineID = "";

        public static bool TutorialShow = false;
        public static int TutorialStep = 0;

        // Game configuration file
        public static String ConfigFile = "", ConfigMode = "";

        public static Dictionary<int, bool> isOpen = new Dictionary<int, bool>();

        /// <summary>
        /// DataSet.ReadXml infers tables and columns from the XML itself, so the shape of the
        /// result follows the input string; malformed XML throws.
        /// </summary>
        public static System.Data.DataSet XML2DataSet(string strXmlData)
        {
            System.IO.StringReader xmlSR = new System.IO.StringReader(strXmlData);
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(xmlSR);
            return ds;
        }

        /// <summary>
        /// Looks up the first line beginning with "element=" in the file named by ConfigFile. With
        /// replace false and a match, returns the rest of that line without writing anything.
        /// Otherwise it writes defaultValue and returns it. Example: with the line "Lang=TH",
        /// GetConfig("Lang","EN") returns "TH", while GetConfig("Lang","EN",true) rewrites the line
        /// as "Lang=EN". The file must exist, because ReadAllLines throws when it is missing.
        /// </summary>
        public static string GetConfig(string element, string defaultValue, bool replace = false) {
            bool found = false;
            var FileLines = File.ReadAllLines(GlobalClass.ConfigFile).ToList();

            for (int i = 0; i < FileLines.Count; i++)
            {
                // The "=" is part of the prefix so that a key such as "Lang" does not match a line
                // for "LangPack".
                if (FileLines[i].StartsWith(element + "="))
                {
                    if (replace == false)
                        return FileLines[i].Replace(element + "=","");
                    else
                    {
                        // In replace mode the loop keeps going, so every line with this key is
                        // overwritten, not only the first.
                        found = true;
                        FileLines[i] = element + "=" + defaultValue;
                    }
                }
            }

            // Reached when the key is absent in either mode, or present in replace mode; an absent
            // key is appended, so a plain lookup of a missing key also creates it in the file.
            if (!found) FileLines.Add(element + "=" + defaultValue);
            File.WriteAllLines(GlobalClass.ConfigFile, FileLines.ToArray());
            return defaultValue;
        }

        /// <summary>
        /// Derives a 32-byte key from PasswordHash and the ASCII bytes of SaltKey with PBKDF2 at
        /// the library's default iteration count. It then encrypts the UTF-8 text in CBC mode and
        /// returns Base64. Decrypt must be given the same three strings to reverse it.
        /// </summary>
        public static string Encrypt(string plainText, string PasswordHash, string SaltKey, string VIKey)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            byte[] KeyBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(PasswordHash, System.Text.Encoding.ASCII.GetBytes(SaltKey)).GetBytes(32);

            System.Security.Cryptography.RijndaelManaged symmetricKey = new System.Security.Cryptography.RijndaelManaged();
            symmetricKey.Mode = System.Security.Cryptography.CipherMode.CBC;
            // Zero padding fills the last block with 0x00 bytes up to the 16-byte block size.
            // Example: a 5-byte text becomes one 16-byte block, which is 24 Base64 characters. A
            // text that is already a multiple of 16 gets no extra block.
            symmetricKey.Padding = System.Security.Cryptography.PaddingMode.Zeros;

            // The IV is the ASCII bytes of VIKey, so VIKey must have exactly 16 ASCII characters
            // to match the default 128-bit block size; otherwise CreateEncryptor throws.
            var encryptor = symmetricKey.CreateEncryptor(KeyBytes, System.Text.Encoding.ASCII.GetBytes(VIKey));
            byte[] cipherTextBytes;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    // Read only after FlushFinalBlock, so the padded last block is already in the
                    // memory stream.
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }
            return System.Convert.ToBase64String(cipherTextBytes);
        }
        /// <summary>
        /// Reverses Encrypt: decodes Base64, derives the same key from PasswordHash and SaltKey,
        /// and decrypts in CBC mode with VIKey as IV.
        /// </summary>
        public static string Decrypt(string encryptedText, string PasswordHash, string SaltKey, string VIKey)
        {
            byte[] cipherTextBytes = System.Convert.FromBase64String(encryptedText);
            byte[] KeyBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(PasswordHash, System.Text.Encoding.ASCII.GetBytes(SaltKey)).GetBytes(32);

            System.Security.Cryptography.RijndaelManaged symmetricKey = new System.Security.Cryptography.RijndaelManaged();
            symmetricKey.Mode = System.Security.Cryptography.CipherMode.CBC;
            // No padding mode is set on this side because Encrypt's zero fill cannot be told apart
            // from data; the zero bytes come out as NUL characters and are trimmed at the end.
            symmetricKey.Padding = System.Security.Cryptography.PaddingMode.None;

            var decryptor = symmetricKey.CreateDecryptor(KeyBytes, System.Text.Encoding.ASCII.GetBytes(VIKey));

            var memoryStream = new System.IO.MemoryStream(cipherTextBytes);
            var cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);

            // The plaintext can never be longer than the ciphertext, so a buffer of the
            // ciphertext's length is enough.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();



            // Trimming NULs also removes any NUL characters that really ended the original text,
            // so such text does not round-trip exactly.
            return System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }

        /// <summary>
        /// Replaces quote, double quote, angle brackets and hyphen with HTML character references,
        /// then trims. Example: " a-b " becomes "a&amp;#45;b".
        /// </summary>
        public static string replaceStr(string str)
        {
            str = str.Replace("'", "&#039;");
            str = str.Replace("\"", "&quot;");
            str = str.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");
            str = str.Replace("-", "&#45;");
            str = str.Trim();
            return str;
        }

        #region Client_IP & User_Country
        /// <summary>
        /// Sets ClientIP to the public address as seen by a server, and returns it. It first tries
        /// the plain-text page on port 20000. If that fails, it falls back to the JSON service and
        /// reads its "IP" field. If both fail, the value stays at the loopback address set first.
        /// </summary>
        public static string getClientIP(bool debug)
        {
            ClientIP = "127.0.0.1";
            bool is20000Pass = false;

            // The debug path also records which source answered: ClientIP20000 gets the port-20000
            // answer, ClientIP80 gets the JSON answer, and ClientIP20000 is set to the text "NULL"
            // when only the fallback worked.
            if (debug)
            {
                try
                {
                    try
                    {
                        ClientIP = new WebClient().DownloadString("http://launcher.example:20000/CheckIP.aspx");
                        // The JSON lookup inside this block runs only when the port-20000 request
                        // succeeds, so that both addresses can be compared while debugging.
                        ClientIP20000 = ClientIP;
                        is20000Pass = true;

                        String lClientIP = new WebClient().DownloadString("http://api.example/WCF_Platform_Tool/WCF_Platform_Tool.svc/getUserIP");
                        JObject jLClientIP = JObject.Parse(lClientIP);
                        ClientIP80 = (String)jLClientIP["IP"];
                    }
                    catch { }

                    if (is20000Pass == false)
                    {
                        try 
	                    {
                            String lClientIP = new WebClient().DownloadString("http://api.example/WCF_Platform_Tool/WCF_Platform_Tool.svc/getUserIP");
                            JObject jLClientIP = JObject.Parse(lClientIP);
                            ClientIP = (String)jLClientIP["IP"];
                            is20000Pass = true;
                            ClientIP80 = ClientIP;
                            ClientIP20000 = "NULL";
	                    }
	                    catch {}
                    }
                }
                catch
                {
                    try
                    {
                        String lClientIP = new WebClient().DownloadString("http://api.example/WCF_Platform_Tool/WCF_Platform_Tool.svc/getUserIP");
                        JObject jLClientIP = JObject.Parse(lClientIP);
                        ClientIP = (String)jLClientIP["IP"];
                        ClientIP80 = ClientIP;
                        ClientIP20000 = "NULL";
                    }
                    catch
                    {
                        ClientIP = "127.0.0.1";
                    }
                }                
            }
            else
            {
                try
                {
                    try
                    {
                        // The response body is taken as the address without trimming or checking;
                        // IsValidIP can be used to check its shape.
                        ClientIP = new WebClient().DownloadString("http://launcher.example:20000/CheckIP.aspx");
                        is20000Pass = true;
                    }
                    catch { }

                    if (is20000Pass == false)
                    {
                        try
                        {
                            String lClientIP = new WebClient().DownloadString("http://api.example/WCF_Platform_Tool/WCF_Platform_Tool.svc/getUserIP");
                            JObject jLClientIP = JObject.Parse(lClientIP);
                            ClientIP = (String)jLClientIP["IP"];
                            is20000Pass = true;
                        }
                        catch { }
                    }
                }
                catch
                {
                    try
                    {
                        String lClientIP = new WebClient().DownloadString("http://api.example/WCF_Platform_Tool/WCF_Platform_Tool.svc/getUserIP");
                        JObject jLClientIP = JObject.Parse(lClientIP);
                        ClientIP = (String)jLClientIP["IP"];
                        is20000Pass = true;
                    }
                    catch
                    {
                        ClientIP = "127.0.0.1";
                    }
                }
            }
            return ClientIP;
        }

        /// <summary>
        /// Starts from a fixed default country, then replaces it with the "CountryName" field of
        /// the JSON service's answer. Any failure in the request or parsing falls back to the same
        /// default.
        /// </summary>
        public static string getUserCountry()
        {
            userCountry = "Thailand";
            try
            {
                String lClientCountry = new WebClient().DownloadString("http://api.example/WCF_Platform_Tool/WCF_Platform_Tool.svc/getUserCountry");
                JObject jLClientCountry = JObject.Parse(lClientCountry);
                userCountry = (String)jLClientCountry["CountryName"];
            }
            catch { userCountry = "Thailand"; }
            return userCountry;
        }

        public static bool IsValidIP(String ip)
        {
            return Regex.IsMatch(ip, @"^(\d{1,3})\.(\d{1,3})\.(\d{1,3})\.(\d{1,3})$");
        }
        #endregion

        /// <summary>
        /// Hashes the UTF-8 bytes of str and returns 32 lowercase hex characters.
        /// GetMD5HashFromFile writes uppercase, so results from the two methods are not directly
        /// comparable with ==.
        /// </summary>
        public static string GetMD5(string str) {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();

            byte[] bytes = Encoding.UTF8.GetBytes(str);
            bytes = md5CSP.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2").ToLower());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns a hardware string into a bare alphanumeric token. It removes whitespace and
        /// punctuation, then known placeholder phrases, then anything outside letters, digits,
        /// space and hyphen. A placeholder value therefore ends up empty. Example: "To be filled by
        /// O.E.M." loses its spaces and dots to become "TobefilledbyOEM", which the first phrase
        /// rule removes entirely.
        /// </summary>
        public static string replaceMachineStr(string str)
        {
            str = str.Replace("\n", "");
            str = str.Replace("\t", "");
            str = str.Replace("'", "");
            str = str.Replace("\"", "");
            str = str.Replace("<", "");
            str = str.Replace(">", "");
            str = str.Replace("-", "");
            str = str.Replace(" ", "");
            str = str.Replace(".", "");
            str = str.Replace(",", "");
            str = str.Trim();

            // Longer phrases come before the short words "System", "OEM" and "None"; removing
            // "OEM" first would leave fragments such as "Tobefilledby" behind.
            str = Regex.Replace(str, @"TobefilledbyOEM", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"Type2BoardSerialNumber", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"BaseBoardSerial#", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"BaseBoardSerialNumber", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"SystemSerialNumber", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"Sys&#198;vCSerialNumber", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"NotApplicable", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"AfilledbyOEM", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"NoSerialNumber", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"OEM_Serial", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"filledbyOEM", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"Parallels", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"System", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"Unknow", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"OEM", "", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"None", "", RegexOptions.IgnoreCase);
            // Removes any numeric character references left after the phrase rules, such as those
            // replaceStr produces.
            str = Regex.Replace(str, @"&#[0-9]+;", "", RegexOptions.IgnoreCase);
                        
            // Space and hyphen are allowed by this pattern, but both were already removed above,
            // so in practice only letters and digits remain.
            Regex rgx = new Regex("[^a-zA-Z0-9 -]");
            str = rgx.Replace(str, string.Empty);
            str = str.Trim();
            return str;
        }

        /// <summary>
        /// Returns the cleaned serial number of the first Win32_BIOS instance that can be read. An
        /// instance whose SerialNumber is null throws inside the try and is skipped. Returns an
        /// empty string when no instance gives a value.
        /// </summary>
        public static string GetBIOSserNo()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return replaceMachineStr(wmi.GetPropertyValue("SerialNumber").ToString());
                }
                catch { }
            }
            return "";
        }

        /// <summary>
        /// Same as GetBIOSserNo but for Win32_BaseBoard, the motherboard serial.
        /// </summary>
        public static string GetBoardSerNo()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
            foreach (ManagementObject wmi in searcher.Get())
            {
                try
                {
                    return replaceMachineStr(wmi.GetPropertyValue("SerialNumber").ToString());
                }
                catch { }
            }
            return "";
        }

        /// <summary>
        /// Takes the MAC address of the first IP-enabled adapter that WMI enumerates and strips its
        /// colons, then cleans it with replaceMachineStr. Example: "00:1A:2B:3C:4D:5E" becomes
        /// "001A2B3C4D5E". Any WMI error gives an empty string.
        /// </summary>
        public static string GetMACAddress()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                string MACAddress = String.Empty;
                foreach (ManagementObject mo in moc)
                {
                    if (MACAddress == String.Empty)// only return MAC Address from first card
                    {
                        if ((bool)mo["IPEnabled"] == true)
                        {
                            MACAddress = mo["MacAddress"].ToString();
                        }
                    }
                    // Every enumerated object is disposed, including those skipped after the first
                    // match, so the loop runs to the end even once the address is known.
                    mo.Dispose();
                }
                MACAddress = MACAddress.Replace(":", "");
                return replaceMachineStr(MACAddress);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Hashes the raw file bytes with MD5 and returns 32 uppercase hex characters. The file is
        /// opened for reading, with others still allowed to read it. Any failure, such as a missing
        /// file, returns the literal "ERROR", which never equals a real hash.
        /// </summary>
        public static string GetMD5HashFromFile(string filePath)
        {
           
            try
            {
                string hashFile = null;
                int i = 0;
                MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
                FileStream file = null;
                file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                file.Position = 0;
                byte[] retVal = MD5.ComputeHash(file);
                file.Close();
                for (i = 0; i <= retVal.Length - 1; i++)
                {
                    hashFile += string.Format("{0:X2}", retVal[i]);
                }
                return hashFile;
            }
            catch
            {
                return "ERROR";
            }
            
        }

        /// <summary>
        /// Checks the per-game download log written by CreateLogFileDownload and returns
        /// "status|FileLocation|LogIDX". Status 1 means the logged file exists, has the requested
        /// name and its MD5 matches the stored hash. Status -1 means the name matches but the hash
        /// differs. "0|-|0" means there is no usable entry.
        /// </summary>
        public static string CheckFileDownload(string GameName, string FileDownloadName)
        {
            try
            {
                if (File.Exists(BaseDirectory + "Log_Download" + PathSeparator + GameName + ".xml"))
                {
                    XDocument xDoc = XDocument.Load(BaseDirectory + "Log_Download" + PathSeparator + GameName + ".xml");
                    // Element names must match those written by CreateLogFileDownload, including
                    // the spelling "FileHasH".
                    var NoteFileList = from Q in xDoc.Descendants("LogData")
                                       where Q.Element("GameName").Value == GameName
                                       select Q;

                    foreach (var file in NoteFileList)
                    {
                        if (File.Exists(file.Element("FileLocation").Value))
                        {
                            if (FileDownloadName == file.Element("FileName").Value)
                            {
                                // The comparison is case-sensitive, so the stored hash must be in
                                // the uppercase form that GetMD5HashFromFile produces.
                                if (GetMD5HashFromFile(file.Element("FileLocation").Value) == file.Element("FileHasH").Value)
                                {
                                    return "1|" + file.Element("FileLocation").Value + "|" + file.Element("LogIDX").Value;
                                }
                                else
                                {
                                    return "-1|" + file.Element("FileLocation").Value + "|" + file.Element("LogIDX").Value;
                                }
                            }
                            else
                            {
                                return "0|-|0";
                            }
                        }
                        else
                        {
                            return "0|-|0";
                        }
                    }
                    return "0|-|0";
                }
                else
                {
                    return "0|-|0";                    
                }
            }
            catch
            {
                return "0|-";
            }
        }

        /// <summary>
        /// Writes the download log for one game as a new XML file holding a single LogData entry,
        /// so each call replaces any earlier log for that game rather than adding to it. Names of
        /// five characters or fewer are ignored, and any failure, such as a missing Log_Download
        /// folder, is swallowed.
        /// </summary>
        public static void CreateLogFileDownload(Int64 LogIDX, String GameName, String FileName, String FileLocation, String FileCurrentOffSet, String FileHash)
        {
            try
            {
                if (FileName.Length > 5)
                {
                    String pathXML = BaseDirectory + "Log_Download" + PathSeparator + GameName + ".xml";

                    XElement xmlFile = new XElement("LogDownload",
                                        new XElement("LogData",
                                                new XElement("LogIDX", LogIDX),
                                                new XElement("GameName", GameName),
                                                new XElement("FileName", FileName),
                                                new XElement("FileLocation", FileLocation),
                                                new XElement("FileCurrentOffSet", FileCurrentOffSet), 
                                                new XElement("FileHasH", FileHash)
                                            )
                                   );
                    xmlFile.Save(pathXML);
                }
            }
            catch
            {
            }
        }
		
        /// <summary>
        /// Asks the server for the resource without the HTTP cache and without a proxy, and returns
        /// the Content-Length header. HttpWebResponse reports -1 when the header is absent. Network
        /// errors are not caught here.
        /// </summary>
        public static long Size(string url)
        {
            HttpRequestCachePolicy cacheRequestPolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.CachePolicy = cacheRequestPolicy;
            req.Proxy = null;
            HttpWebResponse res = (HttpWebResponse)req.GetResponse();
            long length = res.ContentLength;
            res.Close();
            return length;
        }

        /// <summary>
        /// Loads the game settings file for language lang, for example "EN_GameConfig.xml" for lang
        /// "EN", and maps each Game element whose GameID equals Game_ID to a GameDetailConfig. An
        /// unknown ID gives an empty list. Every listed child element must be present, or .Value
        /// throws on null.
        /// </summary>
        public static List<GameDetailConfig> GetGameConfigByGameID(int Game_ID, String lang)
        {
            try
            {
                String pathXml = BaseDirectory + "resources" + PathSeparator + "languages" + PathSeparator + lang + "_GameConfig.xml";
                XDocument xDoc = XDocument.Load(pathXml);
                var games = from Q in xDoc.Descendants("Game")
                            where (int)Q.Element("GameID") == Game_ID
                            select new GameDetailConfig
                            {
                                GameID = Convert.ToInt32(Q.Element("GameID").Value),
                                GameName = Q.Element("GameName").Value,
                                GameFullName = Q.Element("GameFullName").Value,
                                GameType = Q.Element("GameType").Value,
                                GameDescription = Q.Element("GameDescription").Value,
                                GameHaveSex = Q.Element("GameHaveSex").Value,
                                WebSite = Q.Element("WebSite").Value,
                                WebRegister = Q.Element("WebRegister").Value,
                                WebRefill = Q.Element("WebRefill").Value,
                                WebContact = Q.Element("WebContact").Value,
                                WebNews = Q.Element("WebNews").Value,
                                WebAds = Q.Element("WebAds").Value,
                                WebEvent = Q.Element("WebEvent").Value,
                                WebMileage = Q.Element("WebMileage").Value,
                                WebTournament = Q.Element("WebTournament").Value,
                                ImagePath = Q.Element("ImagePath").Value,
                                ImageLogo = Q.Element("ImageLogo").Value,
                                FullClient = Q.Element("FullClient").Value,
                                ClientFileName = Q.Element("ClientFileName").Value,
                                ClientSize = Q.Element("ClientSize").Value,
                                ClientVersion = Q.Element("ClientVersion").Value,
                                ClientHash = Q.Element("ClientHash").Value,
                                ClientHashFile = Q.Element("ClientHashFile").Value,
                                LoginType = Q.Element("LoginType").Value,
                                RegistryType = Q.Element("RegistryType").Value,
                                RegistryPath = Q.Element("RegistryPath").Value,
                                RegistryKey = Q.Element("RegistryKey").Value,
                                RegistryFormat = Q.Element("RegistryFormat").Value,
                                ClientPatch = Q.Element("ClientPatch").Value,
                                ClientGame = Q.Element("ClientGame").Value,
                                hasGender = Q.Element("hasGender").Value
                            };

                // ToList runs the query here, inside the try, so that parse errors are caught by
                // the catch below.
                return games.ToList();
            }
            catch (Exception e)
            {
                // The new exception carries only the original message; the inner exception and its
                // stack trace are not kept. The other loaders below do the same.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads the shared game list file and returns the Game children of each Country element
        /// whose CountryCode attribute equals the argument. The Game values come from attributes,
        /// not child elements as in GetGameConfigByGameID.
        /// </summary>
        public static List<GameList> GetGameListByCountryCode(String CountryCode)
        {
            try
            {
                String pathXml = BaseDirectory + "resources" + PathSeparator + "languages" + PathSeparator + "xGameList.xml";
                XDocument xDoc = XDocument.Load(pathXml);
                var games = from c in xDoc.Descendants("Country")
                            from Q in c.Elements("Game")
                            where (string)c.Attribute("CountryCode") == CountryCode
                            select new GameList
                            {
                                GameID = Convert.ToInt32(Q.Attribute("GameID").Value),
                                GameName = Q.Attribute("GameName").Value,
                                GameImage = Q.Attribute("GameImage").Value
                            };

                return games.ToList();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Loads the hash list named HashFileName from the Log_Download folder and returns its
        /// FileHash entries sorted by the numeric HashID, so the order in the file does not matter.
        /// </summary>
        public static List<GameHashConfig> GetHashFileByGame(String HashFileName)
        {
            try
            {
                String pathHashFile = BaseDirectory + "Log_Download" + PathSeparator + HashFileName + ".xml";
                XDocument xDocHash = XDocument.Load(pathHashFile);

                var ghash = from Q in xDocHash.Descendants("FileHash").OrderBy(h => (int)h.Element("HashID"))
                            select new GameHashConfig
                            {
                                HashID = Convert.ToInt32(Q.Element("HashID").Value),
                                HashValue = Q.Element("HashValue").Value,
                            };
                return ghash.ToList();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Issues a GET to url and reads the whole body as text decoded with the system's default
        /// ANSI code page, not UTF-8. Errors propagate to the caller.
        /// </summary>
        public static String GetString_StreamReader(string url)
        {
            HttpRequestCachePolicy cacheRequestPolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            HttpWebRequest acReq = (HttpWebRequest)HttpWebRequest.Create(url);
            acReq.CachePolicy = cacheRequestPolicy;
            acReq.Proxy = null;
            acReq.Timeout = 15;

            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            HttpWebResponse res = (HttpWebResponse)req.GetResponse();
            return new StreamReader(res.GetResponseStream(), System.Text.Encoding.Default).ReadToEnd();
        }

        /// <summary>
        /// Returns an open reader over the response body; the caller owns it and must dispose it to
        /// release the response and its connection.
        /// </summary>
        public static StreamReader GetStreamReader(string url)
        {
            HttpRequestCachePolicy cacheRequestPolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            HttpWebRequest acReq = (HttpWebRequest)HttpWebRequest.Create(url);
            acReq.CachePolicy = cacheRequestPolicy;
            acReq.Proxy = null;
            acReq.Timeout = 15;
            
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            HttpWebResponse res = (HttpWebResponse)req.GetResponse();
            return new StreamReader(res.GetResponseStream(), System.Text.Encoding.Default);
        }

        /// <summary>
        /// Reads the InstallPath value from a fixed key under HKEY_CURRENT_USER. If the key or the
        /// value is missing, it falls back to the launcher's own base directory. A missing key
        /// makes OpenSubKey return null, and the resulting exception is caught.
        /// </summary>
        public static string GetCYBEVIAPath()
        {
            string CYBEVIA_BaseDir = "";
            try
            {
                string keyName = "Software\\DraviDex\\GGOnline";
                RegistryKey key = Registry.CurrentUser;
                // The key is opened writable, so a user without write access to it gets the
                // fallback directory.
                key = Registry.CurrentUser.OpenSubKey(keyName, true);
                CYBEVIA_BaseDir = (string)key.GetValue("InstallPath");
                key.Close();

                if (CYBEVIA_BaseDir == null)
                    return System.AppDomain.CurrentDomain.BaseDirectory;
            }
            catch { CYBEVIA_BaseDir = System.AppDomain.CurrentDomain.BaseDirectory; }

            return CYBEVIA_BaseDir;
        }

        /// <summary>
        /// Creates or overwrites "shortcutName.lnk" in shortcutPath through the Windows Script Host
        /// COM object. Errors are rethrown with only their message.
        /// </summary>
        public static void CreateShortcut(string shortcutName, string shortcutPath, string WorkingDirectory, string targetFileLocation, string shortcutArgument)
        {                   
            try
            {
                string shortcutLocation = Path.Combine(shortcutPath, shortcutName + ".lnk");
                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutLocation);
                shortcut.Description = "EOS TH";
                shortcut.WorkingDirectory = WorkingDirectory;
                // Built by concatenation, so WorkingDirectory must end with a path separator for
                // the icon path to be valid.
                shortcut.IconLocation = WorkingDirectory + @"resources\images\EOS.ico";
                shortcut.TargetPath = targetFileLocation;
                shortcut.Arguments = shortcutArgument;
                shortcut.Save();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Deletes each .lnk file on the current user's desktop whose target path ends with
        /// targetExeName, ignoring case. Targets are resolved with GetShortcutTargetFile, and
        /// unlike the helpers above this is an instance method.
        /// </summary>
        public void DeleteDesktopFolderShortcuts(string targetExeName)
        {
            //Note that this path points to your Desktop
            string desktopLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
           
            DirectoryInfo directory = new DirectoryInfo(desktopLocation);
            FileInfo[] folder = directory.GetFiles("*.lnk");

            foreach (FileInfo shortcut in folder)
            {
                string targetFile = GetShortcutTargetFile(shortcut.FullName);
                if (targetFile.EndsWith(targetExeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    File.Delete(shortcut.FullName);
                }
            }
        }

        /// <summary>
        /// Resolves a shortcut's target through the Shell32 COM folder object, and returns an empty
        /// string when the shell cannot find the item by name.
        /// </summary>
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
            string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

            Shell32.Shell shell = new Shell32.ShellClass();
            Shell32.Folder folder = shell.NameSpace(pathOnly);
            Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);
            if (folderItem != null)
            {
                Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
                return link.Path;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the file as text through a StreamReader and hashes the UTF-8 bytes of that text
        /// with GetMD5. Because of the decoding step, the result can differ from GetMD5HashFromFile
        /// on the same file, even ignoring case. Sharing is set to ReadWrite so that a file still
        /// open for writing can be read. Failure yields an empty string.
        /// </summary>
        public static string CheckSum(string filename)
        {
            string result = string.Empty;
            try
            {
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader reader = new StreamReader(fs);
                string fileText = reader.ReadToEnd();
                reader.Close();
                result = GetMD5(fileText);
            }
            catch { }
            return result;
        }

        public static string replaceSSO(String username)
        {
            username = username.Replace("@ggpassport", "@sso");
            return username;
        }
        #region ToImage, CreateBase64Image
        /// <summary>
        /// Builds a WPF image. An empty string loads the placeholder picture from the install
        /// folder found by GetCYBEVIAPath, whose path must end with a separator for the
        /// concatenation to work. Any other string is taken as Base64-encoded image bytes.
        /// </summary>
        public static BitmapImage ToImage(string file_data)
        {
            String lPath = "";
            if (file_data == "")
            {
                lPath = GetCYBEVIAPath() + @"launcher\theme\default\images\nopic.png";

                // Create source.
                BitmapImage bi = new BitmapImage();
                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                bi.BeginInit();
                bi.UriSource = new Uri(lPath);
                bi.EndInit();
                return bi;
            }
            else
            {
                Int32 length = file_data.Length;
                Byte[] buffer = new Byte[length];
                buffer = Convert.FromBase64String(file_data);

                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad decodes the whole image during EndInit, which is what lets the
                    // MemoryStream be disposed when the using block ends; without it the image
                    // would read from a closed stream later.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = ms;
                    image.EndInit();
                    return image;
                }
            }
        }

        /// <summary>
        /// Loads an image file, re-encodes it in the given format and returns the bytes as Base64,
        /// the form the non-empty branch of ToImage decodes.
        /// </summary>
        public static string CreateBase64Image(string image_path, System.Drawing.Imaging.ImageFormat format)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(image_path))
            {
                using (MemoryStream m = new MemoryStream())
                {
                    image.Save(m, format);
                    byte[] imageBytes = m.ToArray();

                    // Convert byte[] to Base64 String
                    return Convert.ToBase64String(imageBytes);
                }
            }
        }
        #endregion
    }
}
