// Stand-in of Microsoft Word's object model (Microsoft.Office.Interop.Word, and the part of
// Microsoft.Office.Core that the toolbar uses), built instead of Office's interop on machines that
// are not Windows. No Word runs behind it: an Application holds one document in memory, with its
// fields, its custom properties and the selection. Application.Run runs no macro; it keeps the names
// run, in order. Only the types and members that the toolbar and its tests call are here, under
// Word's names.
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColor
    {
        wdColorAutomatic = -16777216,
        wdColorBlue = 16711680
    }

    public enum WdFieldType
    {
        wdFieldEmpty = -1
    }

    public class Application
    {
        public Application()
        {
            Selection = new Selection();
            ActiveDocument = new Document(this);
        }

        public Document ActiveDocument { get; }

        public Selection Selection { get; }

        /// <summary>
        /// The names of the macros run, in order.
        /// </summary>
        public List<string> MacrosRun { get; } = new List<string>();

        public object Run(string MacroName)
        {
            MacrosRun.Add(MacroName);
            return null;
        }
    }

    public class Document
    {
        internal Document(Application application)
        {
            Application = application;
            Fields = new Fields(this);
        }

        public Application Application { get; }

        public Fields Fields { get; }

        public object CustomDocumentProperties { get; } = new Microsoft.Office.Core.DocumentProperties();

        public void Activate()
        {
        }
    }

    public class Range
    {
        private string text = "";

        public int Start { get; set; }

        public int End { get; set; }

        /// <summary>
        /// Setting the text moves End to the end of the new text.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; End = Start + value.Length; }
        }

        public Font Font { get; } = new Font();
    }

    public class Font
    {
        public WdColor Color { get; set; } = WdColor.wdColorAutomatic;
    }

    public class Selection
    {
        public int Start { get; private set; }

        public int End { get; private set; }

        public Range Range
        {
            get { return new Range { Start = Start, End = End }; }
        }

        public void SetRange(int Start, int End)
        {
            this.Start = Start;
            this.End = End;
        }
    }

    public class Field
    {
        private readonly Document document;

        internal Field(Document document, int position, string code)
        {
            this.document = document;
            // As in Word: the field's begin mark, its code, a separator, its result, its end mark.
            Code = new Range { Start = position + 1, Text = code };
            Result = new Range { Start = Code.End + 1 };
        }

        public Range Code { get; }

        public Range Result { get; }

        public void Select()
        {
            document.Application.Selection.SetRange(Code.Start - 1, Result.End + 1);
        }
    }

    public class Fields : IEnumerable
    {
        private readonly Document document;
        private readonly List<Field> fields = new List<Field>();

        internal Fields(Document document)
        {
            this.document = document;
        }

        public int Count
        {
            get { return fields.Count; }
        }

        /// <summary>
        /// Inserts a field whose code is Text at the start of Range, with an empty result.
        /// </summary>
        public Field Add(Range Range, object Type = null, object Text = null, object PreserveFormatting = null)
        {
            var field = new Field(document, Range.Start, (string)Text ?? "");
            fields.Add(field);
            return field;
        }

        public IEnumerator GetEnumerator()
        {
            return fields.OrderBy(f => f.Code.Start).GetEnumerator();
        }
    }
}

namespace Microsoft.Office.Core
{
    public enum MsoDocProperties
    {
        msoPropertyTypeString = 4
    }

    /// <summary>
    /// A document's custom properties. Word's collection is also called with a name, props(name),
    /// through late binding, so this one is a DynamicObject.
    /// </summary>
    public class DocumentProperties : DynamicObject
    {
        internal readonly List<DocumentProperty> items = new List<DocumentProperty>();

        /// <summary>
        /// A missing name fails, as in Word.
        /// </summary>
        public DocumentProperty this[object Index]
        {
            get { return items.First(p => p.Name == (string)Index); }
        }

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value)
        {
            var property = new DocumentProperty(this, Name) { Value = Value };
            items.Add(property);
            return property;
        }

        public override bool TryInvoke(InvokeBinder binder, object[] args, out object result)
        {
            result = this[args[0]];
            return true;
        }
    }

    public class DocumentProperty
    {
        private readonly DocumentProperties parent;

        internal DocumentProperty(DocumentProperties parent, string name)
        {
            this.parent = parent;
            Name = name;
        }

        public string Name { get; }

        public object Value { get; set; }

        public void Delete()
        {
            parent.items.Remove(this);
        }
    }
}
