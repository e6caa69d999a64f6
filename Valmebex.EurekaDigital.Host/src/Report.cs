/*
 * Builds an HTML test report for one leak test, saves it and its images into a shared Report
 * folder under the startup path, and shows it in the embedded web browser. The constructor does
 * all the work in order: buttons, then image files, then the page. The page is streamed through
 * one XmlTextWriter by a chain of Write methods. Each writes one table, and they share the writer
 * and the style strings held as fields. Images are referenced by relative file names, so the page
 * only renders correctly beside the jpg files SaveImages wrote. The buttons then print the page,
 * copy it and its images elsewhere, or paste it into a new Word document.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using Valmebex.Common;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Controls;

namespace Valmebex.EurekaDigital.Host
{
    public partial class Report : UserControl
    {
        /// <summary>
        /// Owner form; it supplies the correlation and pipe images and is told when the report
        /// closes.
        /// </summary>
        private MainForm m_MainForm;
        /// <summary>
        /// The test whose details, notes, pipe model and correlations fill the page.
        /// </summary>
        private LeakTest m_LeakTest;
        /// <summary>
        /// Filled by SaveImages; its count decides how many pipe/correlation table pairs
        /// WriteLeakLocationAndCorrelations writes.
        /// </summary>
        private List<Bitmap> m_PipeImages;
        /// <summary>
        /// Paired with m_PipeImages by index: entry i is saved as correlationN.jpg next to
        /// pipeN.jpg with the same N.
        /// </summary>
        private List<Bitmap> m_CorrelationImages;


        /// <summary>
        /// Open only while the constructor runs. Each Write method appends to it in document order,
        /// so calling them out of order produces misnested HTML.
        /// </summary>
        private XmlTextWriter m_XmlTextWriter;
        /// <summary>
        /// Cell style for label and heading cells; the gainsboro background sets them apart from
        /// value cells, which use m_RowStyle.
        /// </summary>
        private string m_RowStyleGrey = "border:solid gray .5pt; padding:1.8pt 5.4pt 0cm 5.4pt; background-color: gainsboro;font-family:arial";
        private string m_RowStyle = "border:solid gray .5pt; padding:1.8pt 5.4pt 0cm 5.4pt";
        /// <summary>
        /// Passed to every table through WriteStartTable; the mso- properties are Word-specific
        /// CSS, which matters when the page is pasted into Word.
        /// </summary>
        private string m_TableStyle = "border-collapse:collapse; border:none;mso-border-alt:solid windowtext .5pt;mso-padding-alt:1.8pt 5.4pt 0cm 5.4pt;font-family:arial";
        /// <summary>
        /// Every table is written at this width in pixels so the sections line up; the header table
        /// splits it into cells of 400 and 200.
        /// </summary>
        private int m_Reportwidth = 620;

        /// <summary>
        /// Once the constructor returns, the report file and images are on disk and the browser is
        /// loading the page, so the control is ready to show, print or export.
        /// </summary>
        public Report(MainForm mainForm, LeakTest leakTest)
        {
            m_MainForm = mainForm;
            m_LeakTest = leakTest;

            // Must run before IntialiseButtons and SaveImages, which use the designer-created
            // buttons and imageList1.
            InitializeComponent();

            // initialise the buttons
            IntialiseButtons();

            // we need to save the images before they can be used within web pages
            SaveImages();

            // The page file name is fixed, so each report built overwrites the previous
            // report.htm.
            m_XmlTextWriter = new XmlTextWriter(GetReportPath() + "report.htm", Encoding.UTF8);
            CreateHTMLPage();
            m_XmlTextWriter.Close();

            // The browser is pointed at the file only after the writer has been closed, so it
            // reads the complete page.
            string path = GetReportPath() + "report.htm";
            // GetReportPath starts from Application.StartupPath, an absolute path, so
            // UriKind.Absolute yields a file URI.
            webBrowser1.Url = new Uri(path, UriKind.Absolute);
        }
        /// <summary>
        /// Called for every path built in this class. Each call recomputes the folder and creates
        /// it if missing, so a folder deleted while the report is open is recreated on the next
        /// save or export.
        /// </summary>
        private string GetReportPath()
        {
            // All reports share this one folder under the startup path, so building a report
            // replaces the files left by the previous one. The folder is created on first use.
            // The separator is the platform's, because the images are saved through GDI+, which
            // does not map backslashes under Mono.
            string path = Path.Combine(Application.StartupPath, "Report") + Path.DirectorySeparatorChar;

            // if the folder doesn't exist then create it
            DirectoryInfo folder = new DirectoryInfo(path);
            if(!folder.Exists)
            {
                folder.Create();
            }
            return path;
        }
        /// <summary>
        /// Only the print and save buttons receive localized text here; the export-to-Word button
        /// keeps what the designer gave it.
        /// </summary>
        private void IntialiseButtons()
        {
            valmebexButtonPrint.Initialise(null, Language.Report_Print, null, null);
            valmebexButtonSave.Initialise(null, Language.Report_Save, null, null);
        }
        /// <summary>
        /// Writes every image file the page refers to. The names must match the src attributes
        /// written later: pipeN.jpg, correlationN.jpg and header.jpg.
        /// </summary>
        private void SaveImages()
        {
            // this is the size of the images we wish to save
            Size correlationImageSize = new Size(600, 100);
            // Both lists are requested at the same 600-pixel width, so pipe and correlation images
            // line up inside the 620-wide tables.
            m_CorrelationImages = m_MainForm.GetCorrelationImages(correlationImageSize);
            m_PipeImages = m_MainForm.GetPipeModelImages(correlationImageSize.Width);

            string path = GetReportPath();
            // The loop runs over the correlation images and uses the same index for the pipe
            // images, so with two correlations the files correlation0, correlation1, pipe0 and
            // pipe1 are written.
            for (int i = 0; i < m_CorrelationImages.Count; i++)
            {
                m_CorrelationImages[i].Save(path + "correlation" + i.ToString() + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                m_PipeImages[i].Save(path + "pipe" + i.ToString() + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            // get an image of the whole pipe
            PipeSpan overallPipeImage = new PipeSpan();
            // A new PipeSpan is given the same 600-pixel width before its image is taken.
            overallPipeImage.Width = correlationImageSize.Width;
            Bitmap bitmap = overallPipeImage.GetImage();
            bitmap.Save(path + "overallPipe.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);

            // read in the header image from the imagelist and save this
            Image img = imageList1.Images["header.jpg"];
            // The header image is written out as a file because the page can load images only by
            // path, not from the ImageList.
            img.Save(path + "header.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        /// <summary>
        /// Sections are written top to bottom in page order, with pairs of br elements between
        /// them. WriteRefinedLeakLocationAndVelocity writes nothing unless the pipe model uses
        /// FormulaC, and it adds its own spacing when it does write.
        /// </summary>
        private void CreateHTMLPage()
        {
            // No stylesheet is linked, so all styling comes from the inline style attributes
            // written by each section.
            WriteStart(""); // no css file

            WriteBreakingSpace(2);
            WriteReportHeader();
            WriteBreakingSpace(2);
            WriteDescription();
            WriteBreakingSpace(2);
            WriteFilters();

            WriteBreakingSpace(2);
            WritePipeModel(m_TableStyle);
            WriteBreakingSpace(2);
            WritePipeSections(m_TableStyle);
            WriteBreakingSpace(2);

            WriteLeakLocationAndCorrelations(m_TableStyle);

            WriteRefinedLeakLocationAndVelocity(m_TableStyle);
            WriteNotes();
            WriteBreakingSpace(1);

            WriteFooter();

            // Closes the body and html elements that WriteStart left open; it must be the last
            // write to the page.
            CloseXmlTextWriter();
        }
        /// <summary>
        /// Writes the html and head elements and then opens body, leaving it open for the section
        /// writers. Indented formatting only changes the layout of the file, not the rendered page.
        /// </summary>
        private void WriteStart(string cssFileName)
        {
            m_XmlTextWriter.Formatting = Formatting.Indented;

            m_XmlTextWriter.WriteStartElement("html");

            m_XmlTextWriter.WriteStartElement("head");
            m_XmlTextWriter.WriteStartElement("meta");

            m_XmlTextWriter.WriteAttributeString("http-equiv", "content-type");
            m_XmlTextWriter.WriteAttributeString("content", "text/html;charset=iso-8859-1");

            m_XmlTextWriter.WriteEndElement();

            // Defines the breakBefore class that WriteStartTable puts on a br to force a printed
            // page break before a table.
            m_XmlTextWriter.WriteStartElement("Style");
            m_XmlTextWriter.WriteAttributeString("Type", "text/css");
            m_XmlTextWriter.WriteString("BR.breakBefore {page-break-before: always}");
            m_XmlTextWriter.WriteEndElement();

            // A LINK element to the stylesheet is added only when a file name is given.
            if (cssFileName != "")
            {
                m_XmlTextWriter.WriteStartElement("LINK");
                m_XmlTextWriter.WriteAttributeString("href", cssFileName);
                m_XmlTextWriter.WriteAttributeString("type", "text/css");
                m_XmlTextWriter.WriteAttributeString("rel", "stylesheet");
                m_XmlTextWriter.WriteEndElement();
            }

            // Closes head, so the following start element opens body as a sibling of head.
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("body");
        }
        /// <summary>
        /// The first end element closes body and the second closes html. This works only if every
        /// section has closed all its own tables, rows and cells.
        /// </summary>
        private void CloseXmlTextWriter()
        {
            m_XmlTextWriter.WriteEndElement();
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.Flush();
            m_XmlTextWriter.Close();
        }
        /// <summary>
        /// Writes self-closed br elements; a count of 2 leaves two line breaks between sections.
        /// </summary>
        private void WriteBreakingSpace(int count)
        {
            for (int i = 0; i < count; i++)
            {
                m_XmlTextWriter.WriteStartElement("br");
                m_XmlTextWriter.WriteEndElement();
            }
        }
        /// <summary>
        /// Opens a table and leaves it open for rows, so callers must close it with WriteEndTable.
        /// A negative cellspacing or cellpadding omits that attribute and leaves the browser
        /// default: (620, 0, -1, ...) writes cellspacing="0" and no cellpadding.
        /// </summary>
        private void WriteStartTable(int width, int cellspacing, int cellpadding, string style, bool bPageBreak)
        {
            // The br carrying the breakBefore class comes before the table, so printing starts the
            // table on a new page.
            if (bPageBreak)
            {
                // page break
                m_XmlTextWriter.WriteStartElement("br");
                m_XmlTextWriter.WriteAttributeString("class", "breakBefore");
                m_XmlTextWriter.WriteEndElement();
            }

            m_XmlTextWriter.WriteStartElement("table");
            m_XmlTextWriter.WriteAttributeString("border", "1");
            m_XmlTextWriter.WriteAttributeString("width", width.ToString());

            if (cellspacing >= 0)
            {
                m_XmlTextWriter.WriteAttributeString("cellspacing", cellspacing.ToString());
            }

            if (cellpadding >= 0)
            {
                m_XmlTextWriter.WriteAttributeString("cellpadding", cellpadding.ToString());
            }

            m_XmlTextWriter.WriteAttributeString("style", style);
        }
        /// <summary>
        /// Closes whatever element is currently open, so it must be called only after all rows of
        /// the table are closed.
        /// </summary>
        private void WriteEndTable()
        {
            m_XmlTextWriter.WriteEndElement();
        }
        /// <summary>
        /// A single two-cell row: the title text on the left, 400 wide, and the header image on the
        /// right, 200 wide.
        /// </summary>
        private void WriteReportHeader()
        {
            string cellStyle = "border:none; padding:1.8pt 5.4pt 0cm 5.4pt;font-family:arial"; ;

            WriteStartTable(m_Reportwidth, 0, -1, m_TableStyle, false);
            m_XmlTextWriter.WriteStartElement("tr");
            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("width", "400");
            m_XmlTextWriter.WriteAttributeString("style", cellStyle);

            m_XmlTextWriter.WriteStartElement("H1");
            m_XmlTextWriter.WriteString(Language.Eureka_Digital);
            // A br inside the H1 puts the product name and the report title on two lines of the
            // same heading.
            WriteBreakingSpace(1);
            m_XmlTextWriter.WriteString(Language.Report_Test_Report);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", cellStyle);
            m_XmlTextWriter.WriteAttributeString("width", "200");

            m_XmlTextWriter.WriteStartElement("img");
            // The relative src resolves against the folder of report.htm, where SaveImages wrote
            // header.jpg.
            m_XmlTextWriter.WriteAttributeString("src", "./header.jpg");
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            // Closes the tr; WriteEndTable then closes the table.
            m_XmlTextWriter.WriteEndElement();
            WriteEndTable();
        }
        /// <summary>
        /// Two-row table whose label cell spans both rows (rowspan 2). That is why the second row
        /// needs only two cells, date and folder, to sit under the date and folder headings.
        /// </summary>
        private void WriteDescription()
        {
            WriteStartTable(m_Reportwidth, 0, 1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");
            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "100");
            m_XmlTextWriter.WriteAttributeString("rowspan", "2");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.Report_Test_Details);

            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("width", "100");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.Report_Date);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("width", "100");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.NewFolder_Folder);
            m_XmlTextWriter.WriteEndElement();


            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
            // ToShortDateString uses the current culture's short date format.
            m_XmlTextWriter.WriteString(m_LeakTest.GetDate().ToShortDateString());

            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
            m_XmlTextWriter.WriteString(m_LeakTest.GetFolderName());
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            WriteEndTable();
        }
        /// <summary>
        /// A heading row spanning both columns, then label/value rows built with AddRow, ending
        /// with the multi-line comments row.
        /// </summary>
        private void WriteNotes()
        {
            WriteStartTable(m_Reportwidth, 0, 1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("colspan", 2.ToString());
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            m_XmlTextWriter.WriteString(Language.Report_Notes);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");
            // AddRow writes a single cell, so each tr gets a grey label cell followed by a plain
            // value cell.
            AddRow(Language.srOperator, true);
            AddRow(m_LeakTest.Notes.Operator, false);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");
            AddRow(Language.srAddress, true);
            AddRow(m_LeakTest.Notes.Address, false);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");
            AddRow(Language.srRedSensor, true);
            AddRow(m_LeakTest.Notes.RedSensor, false);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");
            AddRow(Language.srBlueSensor, true);
            AddRow(m_LeakTest.Notes.BlueSensor, false);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");
            AddRow(Language.srYellowSensor, true);
            AddRow(m_LeakTest.Notes.YellowSensor, false);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("tr");
            AddRow(Language.srComments, true);

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);

            // Each line is written as text followed by a br so the line breaks show in HTML.
            // "a\nb" gives "a", br, "b", br. A "\r" before "\n" stays in the line text, and text
            // with no "\n" becomes one line with one br.
            string[] comments = m_LeakTest.Notes.Comments.Split(new string[] { "\n" }, StringSplitOptions.None);
            foreach (string line in comments)
            {
                m_XmlTextWriter.WriteString(line);
                WriteBreakingSpace(1);
            }

            m_XmlTextWriter.WriteEndElement();
            m_XmlTextWriter.WriteEndElement();

            WriteEndTable();
        }
        /// <summary>
        /// Writes one td, despite the name. Label cells get the grey style and a fixed width of
        /// 110; value cells get the plain style. WriteString escapes markup characters, so note
        /// text is shown literally.
        /// </summary>
        private void AddRow(string content, bool isHeader)
        {
            m_XmlTextWriter.WriteStartElement("td");

            if (isHeader)
            {
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
                m_XmlTextWriter.WriteAttributeString("width", "110");
            }
            else
            {
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
            }
            m_XmlTextWriter.WriteString(content);

            m_XmlTextWriter.WriteEndElement();
        }
        /// <summary>
        /// One borderless, right-aligned 7pt cell holding the program version at the bottom of the
        /// page.
        /// </summary>
        private void WriteFooter()
        {
            string cellStyle = "border: none; font-size: 7pt; text-align:right; padding:1.8pt 5.4pt 0cm 5.4pt; font-family:arial";

            WriteStartTable(m_Reportwidth, 0, 1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("colspan", 1.ToString());
            m_XmlTextWriter.WriteAttributeString("style", cellStyle);
            m_XmlTextWriter.WriteString(Program.Version());
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            WriteEndTable();
        }
        /// <summary>
        /// Filter table: a label cell spanning every row, a heading row, then one row per current
        /// filter. The rowspan is filters.Count + 1 so it also covers the heading row: 3 filters
        /// give rowspan 4 over 4 rows.
        /// </summary>
        private void WriteFilters()
        {
            List<Filter> filters = FilterSettings.Current.GetFilters();

            WriteStartTable(m_Reportwidth, 0, 1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "75");
            m_XmlTextWriter.WriteAttributeString("rowspan", (filters.Count + 1).ToString());
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            m_XmlTextWriter.WriteString(Language.Report_Filters);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            m_XmlTextWriter.WriteString(Language.Report_Filter);
            m_XmlTextWriter.WriteEndElement();


            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            m_XmlTextWriter.WriteString(Language.srSignalLevelControl_Low);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            m_XmlTextWriter.WriteString(Language.srSignalLevelControl_High);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            // Filters are numbered from 1 in list order; the number fills the first value column,
            // under the Filter heading.
            int i=1;
            foreach (Filter filter in filters)
            {
                m_XmlTextWriter.WriteStartElement("tr");

                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                m_XmlTextWriter.WriteString(i.ToString());
                m_XmlTextWriter.WriteEndElement();

                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                // "f0" rounds to whole hertz, so 149.6 is shown as "150".
                m_XmlTextWriter.WriteString(filter.LowFrequency.ToString("f0") + " " + Language.SpectrumGraph_Hz);
                m_XmlTextWriter.WriteEndElement();

                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                m_XmlTextWriter.WriteString(filter.HighFrequency.ToString("f0") + " " + Language.SpectrumGraph_Hz);
                m_XmlTextWriter.WriteEndElement();

                m_XmlTextWriter.WriteEndElement();

                i++;
            }
            WriteEndTable();
        }
        /// <summary>
        /// One heading row holding the total length across the transducer columns, then one row
        /// with a coloured cell per transducer, left to right. The middle transducer appears only
        /// when it is known, giving 2 or 3 columns.
        /// </summary>
        private void WritePipeModel(string tableStyle)
        {
            bool useImperial = Settings.Instance.UnitsUsed == Units.eUnits.Imperial;
            PipeModel model = m_LeakTest.PipeModel;
            // 2 columns at 50% each without a middle transducer, 3 at 33% with one; the length
            // cell's colspan uses the same count so it spans them all.
            int noColumns = model.MiddleTransducer.IsUnknown() ? 2 : 3;
            string cellStyle = m_RowStyle + ";Width=" + (model.MiddleTransducer.IsUnknown() ? "50" : "33") + "%"; ;

            WriteStartTable(m_Reportwidth, 0, -1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("width", "75");
            // rowspan 2 lets the label cover both the length row and the transducer row.
            m_XmlTextWriter.WriteAttributeString("rowspan", "2");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.Report_Transducers);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("colspan", noColumns.ToString());
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            if (useImperial)
            {
                // Lengths are held in metres and converted only for display. "#.00" keeps two
                // decimals but drops a leading zero, so 0.5 is shown as ".50".
                m_XmlTextWriter.WriteString(Language.Report_Total_Pipe_Length + " " + Units.Convert(model.GetLength(), Units.eUnitsType.meter, Units.eUnitsType.foot).ToString("#.00") + " " + Language.strFeet);
            }
            else
            {
                // Metric values use the default ToString, with no fixed number of decimals.
                m_XmlTextWriter.WriteString(Language.Report_Total_Pipe_Length + " " + model.GetLength().ToString() + " " + Language.PipeEditor_m);
            }
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            // The content
            m_XmlTextWriter.WriteStartElement("tr");
           
            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", cellStyle);
            // The cell background follows the transducer's colour through ToWebColour, and the
            // cell text names the colour.
            m_XmlTextWriter.WriteAttributeString("BGCOLOR", ToWebColour(model.LeftTransducer.colorId));
            m_XmlTextWriter.WriteString(model.LeftTransducer.ColorString());
            m_XmlTextWriter.WriteEndElement();

            if (!model.MiddleTransducer.IsUnknown())
            {
                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", cellStyle);
                m_XmlTextWriter.WriteAttributeString("BGCOLOR", ToWebColour(model.MiddleTransducer.colorId));
                if (useImperial)
                {
                    m_XmlTextWriter.WriteString(model.MiddleTransducer.ColorString() + " (" + Language.Report_Distance_From_Left + " " + Units.Convert(model.MiddleTransducerDistanceFromLeft, Units.eUnitsType.meter, Units.eUnitsType.foot).ToString("#.00") + " " + Language.strFeet + ")");
                }
                else
                {
                    m_XmlTextWriter.WriteString(model.MiddleTransducer.ColorString() + " (" + Language.Report_Distance_From_Left + " " + model.MiddleTransducerDistanceFromLeft.ToString() + " " + Language.PipeEditor_m + ")");
                }
                m_XmlTextWriter.WriteEndElement();
            }

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", cellStyle);
            m_XmlTextWriter.WriteAttributeString("BGCOLOR", ToWebColour(model.RightTransducer.colorId));
            m_XmlTextWriter.WriteString(model.RightTransducer.ColorString());
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            WriteEndTable();
        }
        /// <summary>
        /// Maps the three transducer colours to fixed hex colours for the BGCOLOR attribute; any
        /// other ColorId falls back to "#FFFFFF".
        /// </summary>
        private string ToWebColour(Transducer.ColorId colorId)
        {
            string webColour;
            switch (colorId)
            {
                case Transducer.ColorId.Blue:
                    webColour = "#0066FF";
                    break;
                case Transducer.ColorId.Yellow:
                    webColour = "#FFFF33";
                    break;
                case Transducer.ColorId.Red:
                    webColour = "#FF3333";
                    break;
                default:
                    webColour = "#FFFFFF";
                    break;
            }
            return webColour;
        }
        /// <summary>
        /// Writes a calculations table only for FormulaC. A velocity or refined position of zero is
        /// treated as having no result and is shown as Report_No_Calculation.
        /// </summary>
        private void WriteRefinedLeakLocationAndVelocity(string tableStyle)
        {

            if(m_LeakTest.PipeModel.CorrelationMode != PipeModel.eCorrelationMode.FormulaC)
            {
                // the refined calculation is not required
                return;
            }
            double value;
            WriteStartTable(m_Reportwidth, 0, 1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("colspan", 2.ToString());
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.Report_Calculations);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            // The content
            m_XmlTextWriter.WriteStartElement("tr");
           

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
            m_XmlTextWriter.WriteString(Language.PipeEditor_Velocity);
            m_XmlTextWriter.WriteEndElement();


            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
            if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
            {
                value = Units.Convert(m_LeakTest.PipeModel.CalculatedVelocity, Units.eUnitsType.meter, Units.eUnitsType.foot);
                // The imperial velocity uses "0.00", which keeps the leading zero, so 0.5 is shown
                // as "0.50".
                m_XmlTextWriter.WriteString((value == 0) ? Language.Report_No_Calculation : value.ToString("0.00") + " " + Language.strFtS);
            }
            else
            {
                m_XmlTextWriter.WriteString((m_LeakTest.PipeModel.CalculatedVelocity != 0) ? m_LeakTest.PipeModel.CalculatedVelocity.ToString() + " " + Language.Report_m_s : Language.Report_No_Calculation);
            }
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();


             

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
            // The label says which end the refined position is measured from, based on
            // RefinedLeakPositionIsFromLeft.
            m_XmlTextWriter.WriteString(Language.Report_Refined_Leak_Position + " (" + Language.ThreeChannelVelocity_From + " " + ((m_LeakTest.PipeModel.RefinedLeakPositionIsFromLeft) ? Language.strLeft : Language.strRight) + ")");
            m_XmlTextWriter.WriteEndElement();


            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);

            if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
            {
                m_XmlTextWriter.WriteString((m_LeakTest.PipeModel.RefinedLeakPosition == 0) ? Language.Report_No_Calculation : Units.Convert(m_LeakTest.PipeModel.RefinedLeakPosition, Units.eUnitsType.meter, Units.eUnitsType.foot).ToString("#.00") + " " + Language.strFeet);
            }
            else
            {
                m_XmlTextWriter.WriteString((m_LeakTest.PipeModel.RefinedLeakPosition == 0) ? Language.Report_No_Calculation : m_LeakTest.PipeModel.RefinedLeakPosition.ToString() + " " + Language.PipeEditor_m);
            }
            m_XmlTextWriter.WriteEndElement();
            m_XmlTextWriter.WriteEndElement();
            WriteEndTable();

            // The trailing spacing is written here rather than by CreateHTMLPage, so the whole
            // section, spacing included, is skipped when the early return is taken.
            WriteBreakingSpace(2);
        }
        /// <summary>
        /// Table with a label cell spanning every row (rowspan is count + 1, as in WriteFilters), a
        /// heading row of four column titles, then one row per pipe section. The titles carry the
        /// units, so value cells hold only numbers.
        /// </summary>
        private void WritePipeSections(string tableStyle)
        {
            bool useImperial = Settings.Instance.UnitsUsed == Units.eUnits.Imperial;
            List<PipeSection> pipeSections = m_LeakTest.PipeModel.PipeSections;
            WriteStartTable(m_Reportwidth, 0, 1, m_TableStyle, false);

            m_XmlTextWriter.WriteStartElement("tr");

            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "75");
            m_XmlTextWriter.WriteAttributeString("rowspan", (pipeSections.Count + 1).ToString());
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.Report_Pipe_Sections);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            if (useImperial)
            {
                m_XmlTextWriter.WriteString(Language.PipeEditor_Length + Language.strFeet);
            }
            else
            {
                m_XmlTextWriter.WriteString(Language.PipeEditor_Length + " (" + Language.PipeEditor_m + ")");
            }
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");
            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
            m_XmlTextWriter.WriteString(Language.Report_Material);
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            if (useImperial)
            {
                m_XmlTextWriter.WriteString(Language.PipeEditor_Diameter + Language.strInch);
            }
            else
            {
                m_XmlTextWriter.WriteString(Language.PipeEditor_Diameter + " (" + Language.Report_mm + ")");
            }
            m_XmlTextWriter.WriteEndElement();


            m_XmlTextWriter.WriteStartElement("td");

            m_XmlTextWriter.WriteAttributeString("width", "175");
            m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

            if (useImperial)
            {
                m_XmlTextWriter.WriteString(Language.PipeEditor_Velocity + Language.strFtS);
            }
            else
            {
                m_XmlTextWriter.WriteString(Language.PipeEditor_Velocity + " (" + Language.Report_m_s + ")");
            }
            m_XmlTextWriter.WriteEndElement();

            m_XmlTextWriter.WriteEndElement();

            foreach (PipeSection pipeSection in pipeSections)
            {
                m_XmlTextWriter.WriteStartElement("tr");

                // Length
                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                if (useImperial)
                {
                    // Length and velocity are converted from metres to feet and diameter from
                    // millimetres to inches, each formatted with "#.00".
                    m_XmlTextWriter.WriteString(Units.Convert(pipeSection.Length,Units.eUnitsType.meter,Units.eUnitsType.foot).ToString("#.00"));
                }
                else
                {
                    m_XmlTextWriter.WriteString(pipeSection.Length.ToString());
                }
                m_XmlTextWriter.WriteEndElement();

                // Material
                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                // Material is written with its own ToString text.
                m_XmlTextWriter.WriteString(pipeSection.Material.ToString());
                m_XmlTextWriter.WriteEndElement();

                // Diameter
                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                if (useImperial)
                {
                    m_XmlTextWriter.WriteString(Units.Convert(pipeSection.Diameter, Units.eUnitsType.millimeter, Units.eUnitsType.inch).ToString("#.00"));
                }
                else
                {
                    m_XmlTextWriter.WriteString(pipeSection.Diameter.ToString());
                }
                m_XmlTextWriter.WriteEndElement();

                // Velocity
                m_XmlTextWriter.WriteStartElement("td");
                m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);
                if (useImperial)
                {
                    m_XmlTextWriter.WriteString(Units.Convert(pipeSection.Velocity,Units.eUnitsType.meter,Units.eUnitsType.foot).ToString("#.00"));
                }
                else
                {
                    m_XmlTextWriter.WriteString(pipeSection.Velocity.ToString());
                }
                m_XmlTextWriter.WriteEndElement();

                m_XmlTextWriter.WriteEndElement();
            }
            WriteEndTable();
        }
        /// <summary>
        /// For each pipe image, writes a pipe table and a correlation table, each made of a heading
        /// row and an image row. Index i ties together the saved pipeN.jpg, correlationN.jpg and
        /// the i-th correlation's transducer label.
        /// </summary>
        private void WriteLeakLocationAndCorrelations(string tableStyle)
        {
            for (int i = 0; i < m_PipeImages.Count; i++)
            {
                // Only the second pipe table (i == 1) starts a new printed page; the other tables
                // follow straight on from what precedes them.
                WriteStartTable(m_Reportwidth, 0, -1, m_TableStyle, (i == 1));

                    m_XmlTextWriter.WriteStartElement("tr");
                    m_XmlTextWriter.WriteStartElement("td");
                    m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);

                    // When the pipe model has a refined position, the heading adds text marking
                    // this image as the original leak position.
                    m_XmlTextWriter.WriteString(Language.Report_Pipe + " - " + m_LeakTest.GetCorrelations()[i].ToTransducersString() + ((m_LeakTest.PipeModel.HasRefinedPosition()) ? Language.Report_Original_Leak_Position : ""));
                    m_XmlTextWriter.WriteEndElement();

                    m_XmlTextWriter.WriteEndElement();

                    m_XmlTextWriter.WriteStartElement("tr");
                    m_XmlTextWriter.WriteStartElement("td");
                    m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);

                      m_XmlTextWriter.WriteStartElement("img");
                      m_XmlTextWriter.WriteAttributeString("src", "./pipe" + i.ToString() + ".jpg");
                      m_XmlTextWriter.WriteEndElement();

                    m_XmlTextWriter.WriteEndElement();
                    m_XmlTextWriter.WriteEndElement();

                    WriteEndTable();

                    WriteBreakingSpace(2);


                // correlations
                    WriteStartTable(m_Reportwidth, 0, -1, m_TableStyle, false);

                    m_XmlTextWriter.WriteStartElement("tr");
                    m_XmlTextWriter.WriteStartElement("td");
                    m_XmlTextWriter.WriteAttributeString("style", m_RowStyleGrey);
                    m_XmlTextWriter.WriteString(Language.Report_Correlation + " - " + m_LeakTest.GetCorrelations()[i].ToTransducersString());
                    m_XmlTextWriter.WriteEndElement();

                    m_XmlTextWriter.WriteEndElement();

                    m_XmlTextWriter.WriteStartElement("tr");
                    m_XmlTextWriter.WriteStartElement("td");
                    m_XmlTextWriter.WriteAttributeString("style", m_RowStyle);

                      m_XmlTextWriter.WriteStartElement("img");
                      m_XmlTextWriter.WriteAttributeString("src", "./correlation" + i.ToString() + ".jpg");

                      m_XmlTextWriter.WriteEndElement();

                    m_XmlTextWriter.WriteEndElement();
                    m_XmlTextWriter.WriteEndElement();

                    WriteEndTable();

                    WriteBreakingSpace(2);
            }
        }
        #region print

        /// <summary>
        /// Uses the browser's own print dialog, which prints the loaded report.htm together with
        /// its images.
        /// </summary>
        public void Print()
        {
            webBrowser1.ShowPrintDialog();
        }
        /// <summary>
        /// Routes to Print, the same as valmebexButtonPrint_Click.
        /// </summary>
        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            Print();
        }
        /// <summary>
        /// Shows the browser's page setup dialog, whose margins and paper settings Print then uses.
        /// </summary>
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            webBrowser1.ShowPageSetupDialog();
        }
        /// <summary>
        /// Shows the browser's own Save As dialog for the loaded page.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            webBrowser1.ShowSaveAsDialog();
        }
        #endregion

        /// <summary>
        /// The main form decides what closing the report means; this control does not dispose
        /// itself here.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            m_MainForm.OnReportClose();
        }

        private void valmebexButtonSave_Click(object sender, EventArgs e)
        {
            // Mono's WebBrowser has no Save As dialog, so the page's file is saved where the user
            // chooses, with the images it refers to beside it.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "HTML (*.htm)|*.htm";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Overwriting is allowed, so saving over an existing file replaces it. The page
                // keeps whatever name the user chose.
                File.Copy(GetReportPath() + "report.htm", dialog.FileName, true);
                // Every jpg in the report folder is copied beside the saved page under its own
                // name, which matches the relative ./name.jpg references inside the page.
                foreach (string image in Directory.GetFiles(GetReportPath(), "*.jpg"))
                {
                    File.Copy(image, Path.Combine(Path.GetDirectoryName(dialog.FileName), Path.GetFileName(image)), true);
                }
            }
        }

        private void valmebexButtonPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void valmebexButtonExportToWord_Click(object sender, EventArgs e)
        {
            OpenHTMLAsWORD();
        }
        /// <summary>
        /// Starts Word through COM interop, adds a visible blank document, puts the report on the
        /// clipboard and pastes it. Any failure is logged and reported in a message box; nothing is
        /// rethrown to the caller.
        /// </summary>
        public void OpenHTMLAsWORD()
        {
            try
            {
                // Missing.Value fills the optional template argument of Documents.Add.
                object missing = System.Reflection.Missing.Value;

                // Prepare for Word Application
                object visible = true;
                object newTemplate = false;
                object documentType = Microsoft.Office.Interop.Word.WdNewDocumentType.wdNewBlankDocument;

                Microsoft.Office.Interop.Word.ApplicationClass objWord = new Microsoft.Office.Interop.Word.ApplicationClass();
                // The interop signature takes its arguments by ref. newTemplate false adds a
                // normal document rather than a template.
                Microsoft.Office.Interop.Word.Document objdocument = objWord.Documents.Add(ref missing, ref newTemplate, ref documentType, ref visible);

                // Copy and Paste from Internet Explorer. Mono's WebBrowser loads no Document, so
                // there the page is copied from its file.
                if (webBrowser1.Document == null)
                {
                    // The raw HTML of the saved file goes on the clipboard in the HTML format, so
                    // Word pastes it as a formatted page.
                    Clipboard.SetText(File.ReadAllText(GetReportPath() + "report.htm"), TextDataFormat.Html);
                }
                else
                {
                    // SelectAll then Copy puts the rendered page, images included, on the
                    // clipboard.
                    webBrowser1.Document.ExecCommand("SelectAll", false, null);
                    webBrowser1.Document.ExecCommand("Copy", false, null);
                }

                // Pastes at Word's selection, which in the new empty document is its start.
                objWord.Selection.Paste();
                // Clears the browser selection left by SelectAll; the ?. skips this when the
                // browser has no Document.
                webBrowser1.Document?.ExecCommand("Unselect", false, null);

                objWord.Visible = true;
                // Word is made visible and brought forward only after the paste. The document is
                // activated through the _Document interface because Document also exposes an
                // Activate event, which makes the plain call ambiguous.
                objWord.Activate();
                ((Microsoft.Office.Interop.Word._Document)objdocument).Activate();

            }
            catch (Exception ex)
            {
                // The selection is cleared here as well, because the exception may have been
                // thrown after SelectAll.
                webBrowser1.Document?.ExecCommand("Unselect", false, null);
                ApplicationLog.Log(this, "Report", "Exception:" + ex.ToString());
                MessageBox.Show(Language.strErrorOpenWord, Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
