/*
 * Builds Word paragraphs through LanlaVoParagraph and appends each one to the end of the Body held
 * in the body property. The document and mainPart properties are only stored here and are not read
 * by these methods. Each append method creates a new LanlaVoParagraph, so the only state shared
 * between calls is the body's list of children, and paragraphs appear in call order.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Vml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Linq;


namespace LanlaVo
{
    public class RSXMLDocHandler
    {
        public WordprocessingDocument document { get; set; }
        public MainDocumentPart mainPart { get; set; }
        /// <summary>
        /// Every append method writes to this element, so it must be set before the first call or
        /// Append throws a NullReferenceException.
        /// </summary>
        public Body body { get; set; }

        public void AddParaWithItalics(string text, string paraStyle = "Normal", Int32 ValueForNum = 3)
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            lanlaVoParagraph.txt = text;
            lanlaVoParagraph.paraStyleId = paraStyle;

            // The same helper instance is both the receiver and the argument, and ValueForNum is
            // passed on unchanged.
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

        /// <summary>
        /// Without a style argument the paragraph gets the style id "Normal".
        /// </summary>
        public void AddPara(string text, string paraStyle = "Normal")
        {
            LanlaVoParagraph lanlaVoParagraph = new LanlaVoParagraph();

            lanlaVoParagraph.txt = text;
            lanlaVoParagraph.paraStyleId = paraStyle;
            Paragraph para = lanlaVoParagraph.GenerateParagraph(lanlaVoParagraph);


            body.Append(para);


        }






    }
}
