/*
 * Checks that CustomerProps reads, writes, overwrites and deletes custom document properties, and
 * that SafeWord fails with a message naming the program. The assembly attribute makes xUnit run
 * every test class one at a time, so tests that change Zotero's selection or reader state can't
 * interleave.
 */
using System;
using Microsoft.Office.Interop.Word;
using Xunit;
using ZoteroAddin.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZoteroAddin.Tests
{
    public class WordTests
    {
        [Fact]
        public void CustomerPropsSetsReadsOverwritesAndDeletes()
        {
            var props = new CustomerProps(new Application().ActiveDocument);

            // A missing name reads as null, where the underlying collection's indexer would fail.
            Assert.Null(props["ZOTERO_PREF_1"]);
            Assert.False(props.Exists("ZOTERO_PREF_1"));

            props["ZOTERO_PREF_1"] = "<data/>";
            Assert.Equal("<data/>", props["ZOTERO_PREF_1"]);
            Assert.True(props.Exists("ZOTERO_PREF_1"));

            props["ZOTERO_PREF_1"] = "<data data-version=\"3\"/>";
            Assert.Equal("<data data-version=\"3\"/>", props["ZOTERO_PREF_1"]);

            props.Delete("ZOTERO_PREF_1");
            Assert.False(props.Exists("ZOTERO_PREF_1"));
            Assert.Null(props["ZOTERO_PREF_1"]);
        }

        [Fact]
        public void GetApplicationWithoutRunningWordThrowsItsMessage()
        {
            // Any failure of GetActiveObject is caught and rethrown as a plain Exception, the
            // exact type Assert.Throws demands.
            var ex = Assert.Throws<Exception>(() => SafeWord.GetApplication("WPS"));
            Assert.Contains("WPS", ex.Message);
        }
    }
}
