using Microsoft.Office.Interop.Word;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using ZoteroAddin.Word;

namespace ZoteroAddin.Zotero
{
    /// <summary>
    /// Runs Zotero's commands on one document. A new one is made for every toolbar click.
    /// </summary>
    public class Addin
    {
        const string CitationCode = "ADDIN ZOTERO_ITEM CSL_CITATION";

        Document _doc;
        /// <summary>
        /// Zotero changes the document after its macro returns, so the document is touched again
        /// only after this many milliseconds.
        /// </summary>
        int _delay;
        bool _autoColor;

        public Addin(Document doc, int delay, bool autoColor)
        {
            _doc = doc;
            _delay = delay;
            _autoColor = autoColor;
        }

        /// <summary>
        /// Zotero opens whichever citation dialog its preference selects.
        /// </summary>
        public void AddEditCitationInDialog()
        {
            RunCommand("ZoteroAddEditCitation");
        }

        public void EditCitation()
        {
            RunCommand("ZoteroEditCitation");
        }

        public void AddBibliography()
        {
            RunCommand("ZoteroAddEditBibliography");
        }

        public void Refresh()
        {
            RunCommand("ZoteroRefresh");
        }

        public void ShowSetDocPrefsDialog()
        {
            RunCommand("ZoteroSetDocPrefs");
        }

        public void RemoveCodes()
        {
            // The plain text left behind keeps the colour it has, so the colour goes first.
            if (_autoColor)
            {
                SetCitationColor(WdColor.wdColorAutomatic);
            }
            RunMacro("ZoteroRemoveCodes");
        }

        /// <summary>
        /// True when the document had no Zotero preferences yet: their dialog is opened instead.
        /// </summary>
        public bool CheckZoteroInfoSetted()
        {
            if (new CustomerProps(_doc).Exists("ZOTERO_PREF_1"))
            {
                return false;
            }
            ShowSetDocPrefsDialog();
            return true;
        }

        /// <summary>
        /// Zotero cuts its preferences XML into ZOTERO_PREF_1, ZOTERO_PREF_2, ...
        /// </summary>
        public string GetZoteroStyleName()
        {
            var props = new CustomerProps(_doc);
            var prefs = new StringBuilder();
            string part;
            for (int i = 1; (part = props["ZOTERO_PREF_" + i]) != null; i++)
            {
                prefs.Append(part);
            }
            if (prefs.Length == 0)
            {
                return "";
            }
            XElement style = XDocument.Parse(prefs.ToString()).Descendants("style").FirstOrDefault();
            return style?.Attribute("id")?.Value ?? "";
        }

        /// <summary>
        /// Inserts a citation of the items selected in Zotero's main window, then lets Zotero open
        /// its dialog on it.
        /// </summary>
        public void AddEditCitation()
        {
            string[] uris = CoreAPI.GetSelectedItemsURIs();
            if (uris.Length == 0)
            {
                throw new Exception("请先在Zotero主界面中选中要引用的条目!");
            }
            var citation = new CoreCitation
            {
                citationID = Guid.NewGuid().ToString("N").Substring(0, 10),
                properties = new Word.Properties { formattedCitation = "", plainCitation = "", noteIndex = 0 },
                citationItems = uris.Select(uri => new CitationItemsItem { uris = new List<string> { uri } }).ToList()
            };
            string json = JsonConvert.SerializeObject(citation,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

            _doc.Activate();
            Field field = _doc.Fields.Add(_doc.Application.Selection.Range, WdFieldType.wdFieldEmpty,
                CitationCode + " " + json, false);
            field.Select();
            RunCommand("ZoteroAddEditCitation");
        }

        /// <summary>
        /// Rewrites each citation's text for the document's language and punctuation. The new text
        /// goes into the field's JSON too, so Zotero keeps it when it refreshes.
        /// </summary>
        public void ConvertInCitationText(bool isChinese, bool isFullWidth)
        {
            foreach (Field field in CitationFields())
            {
                string text = field.Result.Text;
                string converted = text;
                if (isChinese)
                {
                    converted = Regex.Replace(converted, @"(\p{IsCJKUnifiedIdeographs})\s*et al\.", "$1等");
                    converted = Regex.Replace(converted,
                        @"(\p{IsCJKUnifiedIdeographs}) (?:and|&) (?=\p{IsCJKUnifiedIdeographs})", "$1和");
                }
                if (isFullWidth)
                {
                    converted = converted.Replace('(', '（').Replace(')', '）').Replace(',', '，')
                        .Replace(';', '；').Replace(':', '：');
                }
                if (converted == text)
                {
                    continue;
                }

                field.Result.Text = converted;
                string code = field.Code.Text;
                string oldJson = CitationJson(code);
                JObject json = JObject.Parse(oldJson);
                json["properties"]["custom"] = converted;
                json["properties"]["plainCitation"] = converted;
                field.Code.Text = code.Replace(oldJson, json.ToString(Formatting.None));
                if (_autoColor)
                {
                    field.Result.Font.Color = WdColor.wdColorBlue;
                }
            }
        }

        /// <summary>
        /// Shows the cited item, or its PDF, in Zotero. A citation of several items asks which one.
        /// </summary>
        public void ViewItem(Window owner, string position)
        {
            Selection selection = _doc.Application.Selection;
            Field field = CitationFields().FirstOrDefault(f => f.Code.Start <= selection.Start && selection.End <= f.Result.End);
            if (field == null)
            {
                throw new Exception("光标不在Zotero引用中，请先将光标置于引用内!");
            }
            var citation = JsonConvert.DeserializeObject<CoreCitation>(CitationJson(field.Code.Text));

            CitationItemsItem item = citation.citationItems[0];
            if (citation.citationItems.Count > 1)
            {
                var dialog = new CitationSelection { Owner = owner };
                foreach (CitationItemsItem i in citation.citationItems)
                {
                    AuthorItem author = i.itemData?.author?.FirstOrDefault();
                    string year = i.itemData?.issued?.DateParts?.FirstOrDefault()?.FirstOrDefault();
                    dialog.citation_list.Items.Add((author?.family ?? author?.literal) + ", " + year + ", " + i.itemData?.title);
                }
                if (dialog.ShowDialog() != true || dialog.citation_list.SelectedIndex < 0)
                {
                    return;
                }
                item = citation.citationItems[dialog.citation_list.SelectedIndex];
            }

            if (position == "定位文献PDF")
            {
                CoreAPI.OpenPDFByURI(item.uris[0]);
            }
            else
            {
                CoreAPI.OpenItemByURI(item.uris[0]);
            }
        }

        List<Field> CitationFields()
        {
            return _doc.Fields.Cast<Field>().Where(f => f.Code.Text.Contains("ADDIN ZOTERO_ITEM")).ToList();
        }

        /// <summary>
        /// The JSON in a citation field's code, from its first brace to its last.
        /// </summary>
        static string CitationJson(string code)
        {
            int start = code.IndexOf('{');
            return code.Substring(start, code.LastIndexOf('}') - start + 1);
        }

        void SetCitationColor(WdColor color)
        {
            foreach (Field field in CitationFields())
            {
                field.Result.Font.Color = color;
            }
        }

        void RunMacro(string macroName)
        {
            _doc.Activate();
            _doc.Application.Run(macroName);
        }

        /// <summary>
        /// Hands one command to Zotero, waits for Zotero to change the document, then colours the
        /// citations when that is on.
        /// </summary>
        void RunCommand(string macroName)
        {
            RunMacro(macroName);
            Thread.Sleep(_delay);
            if (_autoColor)
            {
                SetCitationColor(WdColor.wdColorBlue);
            }
        }
    }
}
