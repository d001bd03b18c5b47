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

            File.WriteAllBytes(@"F:\AddWaterMarkDoc\AddWaterMarkDoc\docxfiletets.docx" , GenerateDocument(para));
        }
        /// <summary>
        /// Each string becomes one paragraph in the Normal style, in list order; an empty list
        /// yields a document with an empty body.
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

                    // Every Append on body depends on this being set first; calling AddPara before
                    // it throws because body is still null.
                    lanlaVo.body = lanlaVo.mainPart.Document.AppendChild(new Body());

                    foreach (string para in paragraphs)
                    {
                        lanlaVo.AddPara(para);
                    }

                    // Close also runs at the end of the using block, so this explicit Close only
                    // makes the flush happen before ToArray is reached.
                    lanlaVo.document.MainDocumentPart.Document.Save();

                    lanlaVo.document.Close();
                }

                // The stream is read only after the using block has disposed the package, since
                // the package is written into the stream as it closes; reading inside the block
                // could return incomplete bytes.
                return stream.ToArray();
            }

        }
        /// <summary>
        /// The returned bytes hold the document as it was reopened and saved; WaterMarkText is not
        /// read here.
        /// </summary>
        public static byte[] AddWaterMark(byte[] fileName, String WaterMarkText)
        {
            using (MemoryStream stream = new MemoryStream())
            {

                // WriteAllBytes-style copy into a growable stream lets the document be opened for
                // editing; a stream wrapped around the array directly could not grow.
                stream.Write(fileName, 0, fileName.Length); //write to memory stream
                // The stream already holds the bytes, so the package is opened in place and edits
                // made through it land in the same stream that is returned.
                WordprocessingDocument wordDoc = WordprocessingDocument.Open(stream, true);

                wordDoc.MainDocumentPart.Document.Save();

                wordDoc.Close();
                wordDoc.Dispose();
                wordDoc = null;

                return stream.ToArray();
            }


        }
    }
}
