/*
 * Creates .docx packages in memory and adds watermarks to existing ones. GenerateDocument creates
 * a WordprocessingDocument over a MemoryStream and sets mainPart and body on a new LanlaVo
 * instance, so its append methods can write into that body. It then appends one paragraph per
 * input string, saves, closes, and returns the stream's bytes. AddWaterMark copies the given bytes
 * into a stream, opens them for editing, makes sure at least one header exists, appends a copy of
 * a VML watermark paragraph to each header, and returns the result. Main writes a two-paragraph
 * sample to a fixed path.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Validation;
using LanlaVo;
using DocumentFormat.OpenXml.Vml;

namespace LanlaVoXML
{
    public class LanlaVo
    {

        public WordprocessingDocument document { get; set; }
        public MainDocumentPart mainPart { get; set; }
        /// <summary>
        /// GenerateDocument sets this before calling AddPara, and any other caller of the append
        /// methods must set it first as well.
        /// </summary>
        public Body body { get; set; }


        public void AddParaWithItalics(string text, string paraStyle = "Normal", Int32 ValueForNum = 3)
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            lanlaVoParagraph.txt = text;
            lanlaVoParagraph.paraStyleId = paraStyle;

            Paragraph para = lanlaVoParagraph.GenParaWithItalics(lanlaVoParagraph, ValueForNum);
          
            body.Append(para);
        }

        public void PageBreak()
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            Paragraph para = lanlaVoParagraph.GenPageBreak();

            body.Append(para);
        }

        public void SectionBreak()
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            Paragraph para = lanlaVoParagraph.GenSectionBreak();

            body.Append(para);
        }
        public void LandscapePageOrientation()
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            Paragraph para = lanlaVoParagraph.PageOrientation();

            body.Append(para);
        }

    

        public void AddPara(string text, string paraStyle = "Normal")
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            lanlaVoParagraph.txt = text;
            lanlaVoParagraph.paraStyleId = paraStyle;
            Paragraph para = lanlaVoParagraph.GenerateParagraph(lanlaVoParagraph);


            body.Append(para);


        }

        public static void Main(string[] args)
        {
            List<string> para = new List<string>();

            para.Add("hello");
            para.Add("hey");

            // WriteAllBytes overwrites a file that already exists, and it throws if the directory
            // is missing.
            File.WriteAllBytes(@"F:\AddWaterMarkDoc\AddWaterMarkDoc\docxfiletets.docx" , GenerateDocument(para));
        }
        /// <summary>
        /// Each string becomes one paragraph with the "Normal" style, and an empty list gives a
        /// document with an empty body.
        /// </summary>
        public static byte[] GenerateDocument(List<string> paragraphs)
        {
            LanlaVo lanlaVo = new LanlaVo();

            using (MemoryStream stream = new MemoryStream())
            {
                using (lanlaVo.document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document, true))
                {


                    // Add a main document part.
                    lanlaVo.mainPart = lanlaVo.document.AddMainDocumentPart();

                    // Create the document structure and add some text.
                    lanlaVo.mainPart.Document = new Document();

                    // AppendChild returns the appended Body, so paragraphs added through
                    // lanlaVo.body end up inside the saved document XML.
                    lanlaVo.body = lanlaVo.mainPart.Document.AppendChild(new Body());

                    foreach (string para in paragraphs)
                    {
                        lanlaVo.AddPara(para);
                    }

                    lanlaVo.document.MainDocumentPart.Document.Save();

                    lanlaVo.document.Close();
                }

                // This runs after the package's using block has disposed it, so every part has
                // already been written into the stream.
                return stream.ToArray();
            }

        }
        /// <summary>
        /// The returned bytes hold the document as it was reopened and saved, with WaterMarkText as
        /// a watermark in every header; a document with no header gets one for every section.
        /// </summary>
        public static byte[] AddWaterMark(byte[] documentBytes, String WaterMarkText)
        {
            using (MemoryStream stream = new MemoryStream())
            {

                // Copying into an expandable MemoryStream, rather than wrapping the array, lets
                // the package grow as headers and parts are added.
                stream.Write(documentBytes, 0, documentBytes.Length); //write to memory stream
                WordprocessingDocument wordDoc = WordprocessingDocument.Open(stream, true);

                // Word stores a text watermark as a VML text path (shape type 136) in a header
                // paragraph: turned 315 degrees, centred on the margins, half-transparent silver
                // with no stroke, and behind the text through its negative z-index.
                Paragraph waterMarkPara = new Paragraph(new Run(new Picture(
                    new Shapetype(new DocumentFormat.OpenXml.Vml.Path() { AllowTextPath = true }, new TextPath() { On = true, FitShape = true })
                    { Id = "_x0000_t136", CoordinateSize = "21600,21600", OptionalNumber = 136, EdgePath = "m0,l21600,m0,21600l21600,21600e" },
                    new Shape(new Fill() { Opacity = ".5" }, new TextPath() { Style = "font-family:\"Calibri\";font-size:1pt", String = WaterMarkText })
                    {
                        // Type points at the Shapetype's Id declared just above, so the shape
                        // takes its path and text-path geometry from it.
                        Id = "PowerPlusWaterMarkObject", Type = "#_x0000_t136", FillColor = "silver", Stroked = false,
                        Style = "position:absolute;margin-left:0;margin-top:0;width:468pt;height:117pt;rotation:315;z-index:-251657216;"
                            + "mso-position-horizontal:center;mso-position-horizontal-relative:margin;mso-position-vertical:center;mso-position-vertical-relative:margin"
                    })));

                MainDocumentPart mainPart = wordDoc.MainDocumentPart;
                if (!mainPart.HeaderParts.Any())
                {
                    // The new header is the default header of every section: those closed by a
                    // section break in a paragraph, and the body's last one, added where missing.
                    HeaderPart headerPart = mainPart.AddNewPart<HeaderPart>();
                    headerPart.Header = new Header();
                    // The relationship id is what the section properties' header references use to
                    // reach the new header part.
                    string headerId = mainPart.GetIdOfPart(headerPart);
                    Body body = mainPart.Document.Body;
                    // Elements looks only at the body's direct children, so a document whose only
                    // section properties sit inside paragraphs still gets a final one here, while
                    // Descendants below covers both kinds.
                    if (!body.Elements<SectionProperties>().Any()) body.Append(new SectionProperties());
                    foreach (SectionProperties sectPr in body.Descendants<SectionProperties>())
                    {
                        // Prepending keeps the header reference ahead of the other section
                        // settings, where the schema puts header references.
                        sectPr.PrependChild(new HeaderReference() { Type = HeaderFooterValues.Default, Id = headerId });
                    }
                }
                // This loop covers the newly added header and any headers that already existed,
                // including first-page and even-page ones.
                foreach (HeaderPart headerPart in mainPart.HeaderParts)
                {
                    // A cloned element is needed because one element can have only one parent, so
                    // every header gets its own copy. Calling AddWaterMark twice adds a second
                    // watermark paragraph to each header.
                    headerPart.Header.Append(waterMarkPara.CloneNode(true));
                    headerPart.Header.Save();
                }

                // Saving is needed because section properties in the body may have gained header
                // references.
                wordDoc.MainDocumentPart.Document.Save();

                // Closing flushes the edited parts into the stream before ToArray reads it.
                wordDoc.Close();
                wordDoc.Dispose();
                wordDoc = null;

                return stream.ToArray();
            }


        }
    }
}
