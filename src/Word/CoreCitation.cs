/*
 * Plain classes that Json.NET fills from, or writes to, the JSON form of a citation. A citation
 * holds an id, display properties and a list of cited items, and each item carries its data,
 * authors and issue date. Lowercase property names match the JSON keys as written, and
 * JsonProperty supplies the hyphenated keys that are not valid C# names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZoteroAddin.Word
{
    public class Properties
    {
        public string custom { get; set; }
        
        public string formattedCitation { get; set; }
        
        public string plainCitation { get; set; }
        
        public int noteIndex { get; set; }
    }

    public class AuthorItem
    {
        public string family { get; set; }
        
        public string given { get; set; }
        
        public string literal { get; set; }
    }

    public class Issued
    {
        /// <summary>
        /// Each inner list is one date, given as its parts in order, such as year, month and day,
        /// all kept as strings.
        /// </summary>
        [JsonProperty(PropertyName = "date-parts")]
        public List<List<string>> DateParts { get; set; }
    }

    public class ItemData
    {
        public string language { get; set; }

        public string title { get; set; }

        /// <summary>
        /// 作者
        /// </summary>
        public List<AuthorItem> author { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public Issued issued { get; set; }
    }

    public class CitationItemsItem
    {
        public int id { get; set; }

        public List<string> uris { get; set; }

        public ItemData itemData { get; set; }

        /// <summary>
        /// Bound to the JSON key suppress-author, which cannot be written as a C# identifier.
        /// </summary>
        [JsonProperty(PropertyName = "suppress-author")]
        public bool SuppressAuthor { get; set; }
    }

    public class CoreCitation
    {
        public string citationID { get; set; }

        public Properties properties { get; set; }

        public List<CitationItemsItem> citationItems { get; set; }
    }
}
