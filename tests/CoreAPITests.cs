/*
 * Checks CoreAPI and JSRunner against a running Zotero: reading its version and selection,
 * selecting an item by URI, finding an item's PDF, opening it in the reader, switching the
 * citation dialog preference, and the error raised when the bridge fails. JSRunner.RunJsCode runs
 * a JavaScript snippet in Zotero and hands back its return value, which the tests use to read
 * Zotero's state directly.
 */
using System;
using Xunit;
using ZoteroAddin.Zotero;

namespace ZoteroAddin.Tests
{
    /// <summary>
    /// These run against the Zotero stand-in that tests/run.sh starts.
    /// </summary>
    public class CoreAPITests
    {
        /// <summary>
        /// One item has a PDF attachment and the other has none, which exercises the two branches
        /// of OpenPDFByURI.
        /// </summary>
        const string WithPdf = "http://zotero.org/users/local/aBcD1234/items/Q7K2M9XA";
        const string WithoutPdf = "http://zotero.org/users/local/aBcD1234/items/H3N8P4TZ";

        [Fact]
        public void GetZoteroVersionAnswersZoterosVersion()
        {
            Assert.Equal("7.0.11", CoreAPI.GetZoteroVersion());
        }

        [Fact]
        public void OpenItemByURISelectsThatItem()
        {
            CoreAPI.OpenItemByURI(WithoutPdf);

            Assert.Equal(new[] { WithoutPdf }, CoreAPI.GetSelectedItemsURIs());
            Assert.Equal("Reading Machines", (string)CoreAPI.GetSelectedItems()[0]["title"]);
        }

        [Fact]
        public void GetBestAttachmentFilePathAnswersThePdfOfTheSelectedItem()
        {
            CoreAPI.OpenItemByURI(WithPdf);

            Assert.Equal("/home/user/Zotero/storage/W5R6C2LD/zhang2020.pdf", CoreAPI.getBestAttachmentFilePath());
        }

        [Fact]
        public void OpenPDFByURIOpensThePdfOrSelectsTheItem()
        {
            CoreAPI.OpenPDFByURI(WithPdf);
            // pop both returns the ID of the item the reader opened and removes it, so the length
            // checked below counts only what the second call opens.
            Assert.Equal(3, (int)JSRunner.RunJsCode("return Zotero.Reader.openedItemIDs.pop()"));

            CoreAPI.OpenPDFByURI(WithoutPdf);
            // Without a PDF the reader opens nothing, and the item is selected in Zotero instead.
            Assert.Equal(0, (int)JSRunner.RunJsCode("return Zotero.Reader.openedItemIDs.length"));
            Assert.Equal(new[] { WithoutPdf }, CoreAPI.GetSelectedItemsURIs());
        }

        [Fact]
        public void CitationDialogChoiceSetsZoterosPref()
        {
            const string read = "return Zotero.Prefs.get('integration.useClassicAddCitationDialog')";

            CoreAPI.UseClassicAddCitationDialog();
            Assert.True((bool)JSRunner.RunJsCode(read));

            CoreAPI.UseNewAddCitationDialog();
            Assert.False((bool)JSRunner.RunJsCode(read));
        }

        [Fact]
        public void BridgeFailuresSurfaceAsTheDebugBridgeMessage()
        {
            // A wrong second argument and a script that throws both surface as a plain Exception
            // whose message mentions the debug bridge.
            var wrongPassword = Assert.Throws<Exception>(() => JSRunner.RunJsCode("return 1", "wrong"));
            Assert.Contains("debug-bridge", wrongPassword.Message);

            var throwing = Assert.Throws<Exception>(() => JSRunner.RunJsCode("throw new Error('no such item')"));
            Assert.Contains("debug-bridge", throwing.Message);
        }
    }
}
