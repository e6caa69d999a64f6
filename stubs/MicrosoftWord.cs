// Stand-in for Microsoft Word, which is not here: only the members of its Office interop
// assembly (Microsoft.Office.Interop.Word) that Report.OpenHTMLAsWORD calls.
// Documents.Add starts an empty document file, "Word document.htm" in the report's folder
// (<program folder>/Report/, beside report.htm); Selection.Paste appends what the clipboard holds
// (its HTML, else its text); activating the document prints its path.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    public enum WdNewDocumentType { wdNewBlankDocument = 0 }

    public interface _Document
    {
        void Activate();
    }

    public class Document : _Document
    {
        public string FullName = Path.Combine(Path.Combine(Application.StartupPath, "Report"), "Word document.htm");

        public void Activate()
        {
            Console.WriteLine("Word document: " + FullName);
        }
    }

    public class Documents
    {
        internal Document m_ActiveDocument;

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            m_ActiveDocument = new Document();
            File.WriteAllText(m_ActiveDocument.FullName, "");
            return m_ActiveDocument;
        }
    }

    public class Selection
    {
        private Documents m_Documents;

        internal Selection(Documents documents)
        {
            m_Documents = documents;
        }

        public void Paste()
        {
            // The clipboard's HTML format carries a header of offsets before the page itself.
            string text = Clipboard.ContainsText(TextDataFormat.Html) ? Clipboard.GetText(TextDataFormat.Html) : Clipboard.GetText();
            int start = text.IndexOf("<html", StringComparison.OrdinalIgnoreCase);
            File.AppendAllText(m_Documents.m_ActiveDocument.FullName, start > 0 ? text.Substring(start) : text);
        }
    }

    public class ApplicationClass
    {
        public Documents Documents { get; } = new Documents();
        public Selection Selection { get; }
        public bool Visible { get; set; }

        public ApplicationClass()
        {
            Selection = new Selection(Documents);
        }

        // Word comes to the front; the document's own Activate names its file.
        public void Activate()
        {
        }
    }
}
