/*
 * Each public method builds a JavaScript snippet for a running Zotero instance, sends it through
 * JSRunner.RunJsCode and converts the returned JSON token. Every call therefore blocks until
 * Zotero answers and throws if the endpoint cannot be reached.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;

namespace ZoteroAddin.Zotero
{
    public static class CoreAPI
    {
        public static void Run()
        {
            GetZoteroVersion();
        }

        public static string GetZoteroVersion()
        {
            string jscode = "return Zotero.version";
            return JSRunner.RunJsCode(jscode).ToString();

        }

        public static string[] GetSelectedItemsURIs()

        {
            string jscode = @"var Items = Zotero.getActiveZoteroPane().getSelectedItems();
return Items.map(item => Zotero.URI.getItemURI(item));";
            // The result must be a JSON array, and each element is cast to a string.
            return JSRunner.RunJsCode(jscode).Select(x => (string)x).ToArray();
        }

        public static JArray GetSelectedItems()

        {
            string jscode = "return Zotero.getActiveZoteroPane().getSelectedItems();";
            return (JArray)JSRunner.RunJsCode(jscode);
        }

        public static string getBestAttachmentFilePath()

        {
            // Only the first selected item is read; the script awaits its best attachment and
            // returns that file's path.
            string jscode = @"var Items = Zotero.getActiveZoteroPane().getSelectedItems();
var pdfItem = await Items[0].getBestAttachment();
return pdfItem.getFilePath();";
            return JSRunner.RunJsCode(jscode).ToString();
        }

        public static void OpenItemByURI(string URI)
        {
            // JsonConvert.ToString turns the URI into a quoted JavaScript string literal with
            // quotes and backslashes escaped, so a"b becomes "a\"b" and the value cannot end the
            // literal early.
            string jscode = @"var id = Zotero.URI.getURIItemID(" + JsonConvert.ToString(URI) + @");
var i = Zotero.getActiveZoteroPane().selectItem(id);
return 1;";
            JSRunner.RunJsCode(jscode);
        }

        public static void OpenPDFByURI(string URI)
        {
            string uriLiteral = JsonConvert.ToString(URI);
            // The same literal is used twice: the best attachment opens in the reader, and when
            // there is none the item is selected instead.
            string jscode = @"var item = await Zotero.URI.getURIItem(" + uriLiteral + @")
var pdfItem = await item.getBestAttachment();
if (pdfItem) {
    Zotero.Reader.open(pdfItem.id);
}else{
    var id = Zotero.URI.getURIItemID(" + uriLiteral + @");
    Zotero.getActiveZoteroPane().selectItem(id);
}
return 1;";
            JSRunner.RunJsCode(jscode);
        }

        public static void UseClassicAddCitationDialog()
        {
            string jscode = @"Zotero.Prefs.set(""extensions.zotero.integration.useClassicAddCitationDialog"",true,true);      ";
            JSRunner.RunJsCode(jscode);
        }

        public static void UseNewAddCitationDialog()
        {
            // Differs from UseClassicAddCitationDialog only in writing false to the same
            // preference.
            string jscode = @"Zotero.Prefs.set(""extensions.zotero.integration.useClassicAddCitationDialog"",false,true);      ";
            JSRunner.RunJsCode(jscode);
        }





    }
}
