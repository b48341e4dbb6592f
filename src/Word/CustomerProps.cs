/*
 * Reads, writes and deletes a Word document's custom document properties by name, and stores every
 * value it writes as a string. CustomDocumentProperties is typed as object, so the collection is
 * reached late bound through dynamic and reflection. Get returns null both when the property is
 * missing and when any call fails. Exists and Set build on that null to decide whether to update a
 * property or add a new one.
 */
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace ZoteroAddin.Word
{
    public class CustomerProps
    {
        Document _doc;
        public CustomerProps(Document doc)
        {

            _doc = doc;

        }
        public string this[string propName]
        {
            get
            {
                return Get(propName);

            }
            set
            {
                Set(propName, value);
            }
        }

        public void Delete(string propName)
        {
            dynamic props = this._doc.CustomDocumentProperties;

            // Looks the property up by name through the collection's default member and deletes
            // it.
            props(propName).Delete();
        }
        void Set(string Name,string Value)
        {
            // A property whose value reads back as null counts as absent, so Set takes the Add
            // branch for it.
            if (Exists(Name))
            {
                dynamic Props = this._doc.CustomDocumentProperties;
                Props(Name).Value = Value;
            }
            else
            {
                object Props = this._doc.CustomDocumentProperties;
                // Arguments follow DocumentProperties.Add: the name, LinkToContent set to false so
                // the value is stored rather than linked, the string type, and the value.
                Props.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, Props, new object[]
    {
       Name,
       false,
       Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString,
       Value
    });
            }
        }

        string Get(string name)
        {
            var props = _doc.CustomDocumentProperties;
            // Item takes the name as its argument; for a missing name the call throws, and
            // GetPropertyValue turns that into null.
            var prop = GetPropertyValue(props, "Item", name);
            if (prop == null)
                return null;

            var value = GetPropertyValue(prop, "Value");
            if (value == null)
                return null;

            return value.ToString();
        }


        public bool Exists(string Name)
        {
            if (Get(Name) == null)
            {
                return false;

            }
            return true;
        }

        /// <summary>
        /// Any exception from the late-bound property read, such as a missing member or a COM
        /// error, is swallowed and reported as null.
        /// </summary>
        object GetPropertyValue(object source, string name, params object[] parameters)
        {
            try
            {
                return source.GetType().InvokeMember(
                    name,
                    BindingFlags.GetProperty,
                    null,
                    source,
                    parameters);
            }
            catch
            {
                return null;
            }
        }
    }



}
