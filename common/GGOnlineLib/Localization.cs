using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace GGOnlineLib.Localization
{
    /// <summary>
    /// Translations registered per culture; Current is the one for LanguageContext.Instance.Culture.
    /// </summary>
    public abstract class LanguageDictionary
    {
        private static readonly Dictionary<CultureInfo, LanguageDictionary> dictionaries = new Dictionary<CultureInfo, LanguageDictionary>();

        public static LanguageDictionary Current
        {
            get { return dictionaries[LanguageContext.Instance.Culture]; }
        }

        public static void RegisterDictionary(CultureInfo culture, LanguageDictionary dictionary)
        {
            dictionaries[culture] = dictionary;
        }

        /// <summary>The value of property on key, or default(T) when either is missing.</summary>
        public T Translate<T>(string key, string property)
        {
            string value = Lookup(key, property);
            return value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        protected abstract string Lookup(string key, string property);
    }

    /// <summary>
    /// Reads a language file (loaded on first lookup) of the form
    /// &lt;Messages&gt;&lt;pLogin_Alert_AuthenError Header="..." Content="..." /&gt;...&lt;/Messages&gt;:
    /// one element per key under the root, one attribute per property.
    /// </summary>
    public class XmlLanguageDictionary : LanguageDictionary
    {
        private readonly string path;
        private XDocument document;

        public XmlLanguageDictionary(string path)
        {
            this.path = path;
        }

        protected override string Lookup(string key, string property)
        {
            if (document == null) document = XDocument.Load(path);
            XElement element = document.Root.Element(key);
            return element == null ? null : (string)element.Attribute(property);
        }
    }

    public class LanguageContext
    {
        public static readonly LanguageContext Instance = new LanguageContext();

        public CultureInfo Culture { get; set; }
    }
}
