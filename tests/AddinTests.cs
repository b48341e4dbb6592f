/*
 * Drives Addin on a freshly built Word Application per test. Its single in-memory document holds
 * fields, custom properties and a selection, and its Run only records macro names. The assertions
 * therefore check which Zotero macros were handed over and what Addin itself did to field results,
 * codes and colours. A delay of 0 makes RunCommand's Thread.Sleep return at once. The two
 * AddEditCitation tests also reach Zotero through CoreAPI and set its selection first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Newtonsoft.Json.Linq;
using Xunit;
using ZoteroAddin.Word;
using ZoteroAddin.Zotero;

namespace ZoteroAddin.Tests
{
    public class AddinTests
    {
        /// <summary>
        /// Its result text pairs a CJK name with " et al." and joins two CJK names with " and ",
        /// one case for each of ConvertInCitationText's Chinese rules.
        /// </summary>
        const string ChineseCode = " ADDIN ZOTERO_ITEM CSL_CITATION {\"citationID\":\"k3Jd9sQa\",\"properties\":{\"formattedCitation\":\"(张三 et al., 2020; 李四 and 王五, 2019)\",\"plainCitation\":\"(张三 et al., 2020; 李四 and 王五, 2019)\",\"noteIndex\":0},\"citationItems\":[{\"id\":1,\"uris\":[\"http://zotero.org/users/local/aBcD1234/items/Q7K2M9XA\"],\"itemData\":{\"id\":1,\"type\":\"article-journal\",\"title\":\"基于深度学习的文本分类研究\",\"author\":[{\"family\":\"张\",\"given\":\"三\"}],\"issued\":{\"date-parts\":[[\"2020\"]]}}}],\"schema\":\"https://github.com/citation-style-language/schema/raw/master/csl-citation.json\"} ";
        /// <summary>
        /// It has no CJK characters, so the Chinese rules leave this citation unchanged and the
        /// test can check that nothing in it was touched.
        /// </summary>
        const string EnglishCode = " ADDIN ZOTERO_ITEM CSL_CITATION {\"citationID\":\"p0Lm2Xc7\",\"properties\":{\"formattedCitation\":\"(Smith et al., 2018)\",\"plainCitation\":\"(Smith et al., 2018)\",\"noteIndex\":0},\"citationItems\":[{\"id\":2,\"uris\":[\"http://zotero.org/users/local/aBcD1234/items/H3N8P4TZ\"]}],\"schema\":\"https://github.com/citation-style-language/schema/raw/master/csl-citation.json\"} ";
        /// <summary>
        /// Its code holds ADDIN ZOTERO_BIBL, not ADDIN ZOTERO_ITEM, so CitationFields skips it and
        /// Addin never recolours the bibliography.
        /// </summary>
        const string BibliographyCode = " ADDIN ZOTERO_BIBL {\"uncited\":[],\"omitted\":[],\"custom\":[]} CSL_BIBLIOGRAPHY ";

        /// <summary>
        /// Puts a field into the in-memory document the way Word lays it out: the code starts one
        /// past position, after the begin mark, and the result starts one past the code's end.
        /// Example: position 0 and a 20-character code give a code from 1 to 21 and a result
        /// starting at 22.
        /// </summary>
        static Field AddField(Document doc, int position, string code, string result)
        {
            doc.Application.Selection.SetRange(position, position);
            Field field = doc.Fields.Add(doc.Application.Selection.Range, WdFieldType.wdFieldEmpty, code, false);
            // Fields.Add leaves the result empty; setting Text here also moves Result.End past the
            // new text.
            field.Result.Text = result;
            return field;
        }

        [Theory]
        [InlineData("AddEditCitationInDialog", "ZoteroAddEditCitation")]
        [InlineData("EditCitation", "ZoteroEditCitation")]
        [InlineData("AddBibliography", "ZoteroAddEditBibliography")]
        [InlineData("Refresh", "ZoteroRefresh")]
        [InlineData("ShowSetDocPrefsDialog", "ZoteroSetDocPrefs")]
        public void CommandHandsOnItsMacroAndColoursCitations(string method, string macro)
        {
            var doc = new Application().ActiveDocument;
            Field citation = AddField(doc, 0, EnglishCode, "(Smith et al., 2018)");
            // Positions 0 and 1000 keep the two fields' ranges apart, and Fields enumerates them
            // by code start.
            Field bibliography = AddField(doc, 1000, BibliographyCode, "Smith, J. (2018). Reading Machines.");

            // Each name is a public parameterless method, so reflection calls it with no arguments
            // on a fresh Addin that has colouring on.
            typeof(Addin).GetMethod(method).Invoke(new Addin(doc, 0, true), null);

            // Exactly one macro runs, because each of these methods hands over only its own
            // command through RunCommand.
            Assert.Equal(new[] { macro }, doc.Application.MacrosRun);
            Assert.Equal(WdColor.wdColorBlue, citation.Result.Font.Color);
            // Font colour starts automatic and stays so, which shows that only ZOTERO_ITEM fields
            // are coloured.
            Assert.Equal(WdColor.wdColorAutomatic, bibliography.Result.Font.Color);
        }

        [Fact]
        public void CommandLeavesColourAloneWhenAutoColourIsOff()
        {
            var doc = new Application().ActiveDocument;
            Field citation = AddField(doc, 0, EnglishCode, "(Smith et al., 2018)");

            // With colouring off, RunCommand only runs the macro, so the default automatic colour
            // survives.
            new Addin(doc, 0, false).Refresh();

            Assert.Equal(WdColor.wdColorAutomatic, citation.Result.Font.Color);
        }

        [Fact]
        public void RemoveCodesUncoloursCitationsThenRemovesCodes()
        {
            var doc = new Application().ActiveDocument;
            Field citation = AddField(doc, 0, EnglishCode, "(Smith et al., 2018)");
            // It starts blue, as a RunCommand with colouring on would leave it.
            citation.Result.Font.Color = WdColor.wdColorBlue;

            new Addin(doc, 0, true).RemoveCodes();

            // RemoveCodes runs its macro through RunMacro, not RunCommand, so nothing turns the
            // citation blue again afterwards.
            Assert.Equal(WdColor.wdColorAutomatic, citation.Result.Font.Color);
            Assert.Equal(new[] { "ZoteroRemoveCodes" }, doc.Application.MacrosRun);
        }

        [Fact]
        public void CheckZoteroInfoSettedOpensPrefsOnlyWithoutPrefs()
        {
            var doc = new Application().ActiveDocument;
            var addin = new Addin(doc, 0, true);

            // With no ZOTERO_PREF_1 yet, the method answers true and runs the preferences command.
            Assert.True(addin.CheckZoteroInfoSetted());
            Assert.Equal(new[] { "ZoteroSetDocPrefs" }, doc.Application.MacrosRun);

            new CustomerProps(doc)["ZOTERO_PREF_1"] = "<data data-version=\"3\"/>";
            // Once the first part exists, the method answers false and runs no macro, so the list
            // still holds one name.
            Assert.False(addin.CheckZoteroInfoSetted());
            Assert.Single(doc.Application.MacrosRun);
        }

        [Fact]
        public void GetZoteroStyleNameJoinsPrefParts()
        {
            var doc = new Application().ActiveDocument;
            var addin = new Addin(doc, 0, true);
            // With no ZOTERO_PREF_1, the loop ends before appending anything and the empty string
            // comes back without any parsing.
            Assert.Equal("", addin.GetZoteroStyleName());

            var props = new CustomerProps(doc);
            props["ZOTERO_PREF_1"] = "<data data-version=\"3\" zotero-version=\"7.0.11\"><session id=\"Xk2PqL9a\"/><style id=\"http://www.zotero.org/st";
            // The style's id attribute is split across the two parts, so only the joined text
            // parses; the loop stops when ZOTERO_PREF_3 reads as null.
            props["ZOTERO_PREF_2"] = "yles/apa\" locale=\"zh-CN\" hasBibliography=\"1\" bibliographyStyleHasBeenSet=\"0\"/><prefs><pref name=\"fieldType\" value=\"Field\"/></prefs></data>";
            Assert.Equal("http://www.zotero.org/styles/apa", addin.GetZoteroStyleName());
        }

        [Fact]
        public void ConvertInCitationTextRewritesChineseCitationsOnly()
        {
            var doc = new Application().ActiveDocument;
            Field chinese = AddField(doc, 0, ChineseCode, "(张三 et al., 2020; 李四 and 王五, 2019)");
            Field english = AddField(doc, 1000, EnglishCode, "(Smith et al., 2018)");

            new Addin(doc, 0, true).ConvertInCitationText(true, false);

            // " et al." after a CJK character becomes 等, and " and " between two CJK characters
            // becomes 和; commas, semicolons and half-width brackets stay.
            Assert.Equal("(张三等, 2020; 李四和王五, 2019)", chinese.Result.Text);
            JObject json = JObject.Parse(chinese.Code.Text.Substring(chinese.Code.Text.IndexOf('{')));
            Assert.Equal("(张三等, 2020; 李四和王五, 2019)", (string)json["properties"]["custom"]);
            Assert.Equal("(张三等, 2020; 李四和王五, 2019)", (string)json["properties"]["plainCitation"]);
            Assert.Equal("k3Jd9sQa", (string)json["citationID"]);
            // Only custom and plainCitation are rewritten. The rest of the JSON keeps its values,
            // formattedCitation included, and the text before the first brace is left as it was.
            Assert.Equal("(张三 et al., 2020; 李四 and 王五, 2019)", (string)json["properties"]["formattedCitation"]);
            Assert.Equal("Q7K2M9XA", ((string)json["citationItems"][0]["uris"][0]).Split('/').Last());
            Assert.StartsWith(" ADDIN ZOTERO_ITEM CSL_CITATION {", chinese.Code.Text);
            Assert.Equal(WdColor.wdColorBlue, chinese.Result.Font.Color);

            // An unchanged result makes the loop skip the field, so its code, text and colour stay
            // untouched even with colouring on.
            Assert.Equal(EnglishCode, english.Code.Text);
            Assert.Equal("(Smith et al., 2018)", english.Result.Text);
            Assert.Equal(WdColor.wdColorAutomatic, english.Result.Font.Color);

            new Addin(doc, 0, true).ConvertInCitationText(false, true);
            // Full-width only: the brackets and the comma become full-width, the period and the
            // space after the comma stay, and the Chinese rules don't run.
            Assert.Equal("（Smith et al.， 2018）", english.Result.Text);
        }

        [Fact]
        public void AddEditCitationInsertsSelectedZoteroItems()
        {
            var doc = new Application().ActiveDocument;
            // AddEditCitation reads Zotero's selected items, and opening an item by URI selects it
            // there, as CoreAPITests checks.
            CoreAPI.OpenItemByURI("http://zotero.org/users/local/aBcD1234/items/H3N8P4TZ");

            new Addin(doc, 0, true).AddEditCitation();

            Field field = doc.Fields.Cast<Field>().Single();
            // The code is the citation prefix, a space and the JSON; Trim keeps the check
            // independent of surrounding spaces.
            Assert.StartsWith("ADDIN ZOTERO_ITEM CSL_CITATION {", field.Code.Text.Trim());
            var citation = JObject.Parse(field.Code.Text.Substring(field.Code.Text.IndexOf('{')));
            Assert.Equal("http://zotero.org/users/local/aBcD1234/items/H3N8P4TZ", (string)citation["citationItems"][0]["uris"][0]);
            // Null values are left out when serializing, and JObject's indexer answers null for an
            // absent key, so the inserted JSON carries no custom text.
            Assert.Null(citation["properties"]["custom"]);
            // Select moves the selection start to the field's begin mark, one before Code.Start,
            // so the selection lies on the new field when the macro runs.
            Assert.InRange(doc.Application.Selection.Start, field.Code.Start - 1, field.Result.End);
            Assert.Equal(new[] { "ZoteroAddEditCitation" }, doc.Application.MacrosRun);
        }

        [Fact]
        public void AddEditCitationWithNothingSelectedThrowsAndInsertsNothing()
        {
            var doc = new Application().ActiveDocument;
            // The test expects this to leave nothing selected in Zotero, which is the only case in
            // which AddEditCitation throws.
            CoreAPI.OpenItemByURI("http://zotero.org/users/local/aBcD1234/items/NOTTHERE");

            var ex = Assert.Throws<Exception>(() => new Addin(doc, 0, true).AddEditCitation());

            Assert.Contains("Zotero", ex.Message);
            // The throw comes before Fields.Add and RunCommand, so the document gains no field and
            // no macro runs.
            Assert.Equal(0, doc.Fields.Count);
            Assert.Empty(doc.Application.MacrosRun);
        }
    }
}
