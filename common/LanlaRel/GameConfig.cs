/*
 * Plain data holders with no logic, filled from game configuration XML: the full details of one
 * game, one game of a country's game list, and one file hash entry; callers create, fill and read
 * them through public setters and getters.
 */
namespace LanlaRel
{
    /// <summary>One Game node of resources\languages\&lt;lang&gt;_GameConfig.xml.</summary>
    public class GameDetailConfig
    {
        /// <summary>
        /// The only numeric property in this class; every other one, sizes, versions, hashes and
        /// flags included, is kept as a string, so any parsing or checking is left to the code that
        /// reads them.
        /// </summary>
        public int GameID { get; set; }
        public string GameName { get; set; }
        public string GameFullName { get; set; }
        public string GameType { get; set; }
        public string GameDescription { get; set; }
        public string GameHaveSex { get; set; }
        public string WebSite { get; set; }
        public string WebRegister { get; set; }
        public string WebRefill { get; set; }
        public string WebContact { get; set; }
        public string WebNews { get; set; }
        public string WebAds { get; set; }
        public string WebEvent { get; set; }
        public string WebMileage { get; set; }
        public string WebTournament { get; set; }
        public string ImagePath { get; set; }
        public string ImageLogo { get; set; }
        public string FullClient { get; set; }
        public string ClientFileName { get; set; }
        public string ClientSize { get; set; }
        public string ClientVersion { get; set; }
        public string ClientHash { get; set; }
        public string ClientHashFile { get; set; }
        public string LoginType { get; set; }
        public string RegistryType { get; set; }
        public string RegistryPath { get; set; }
        public string RegistryKey { get; set; }
        public string RegistryFormat { get; set; }
        public string ClientPatch { get; set; }
        public string ClientGame { get; set; }
        public string hasGender { get; set; }
    }

    /// <summary>One Game entry of a Country in xGameList.xml.</summary>
    public class GameList
    {
        /// <summary>
        /// An int, the same type as GameDetailConfig.GameID, while the name and image stay strings.
        /// </summary>
        public int GameID { get; set; }
        public string GameName { get; set; }
        public string GameImage { get; set; }
    }

    /// <summary>One FileHash entry of a Log_Download hash file.</summary>
    public class GameHashConfig
    {
        /// <summary>
        /// The entry's number is an int; HashValue is kept as plain text, and nothing here checks
        /// its length or format.
        /// </summary>
        public int HashID { get; set; }
        public string HashValue { get; set; }
    }
}
