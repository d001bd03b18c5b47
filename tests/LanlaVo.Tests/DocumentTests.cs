/*
 * Tests for the document-level entry points of LanlaVoXML.LanlaVo: Main writing a file,
 * GenerateDocument turning strings into a package, and AddWaterMark putting text into a header.
 * Each test turns the returned bytes or file back into a WordprocessingDocument and checks body
 * paragraphs, styles, header references and the watermark's TextPath. The watermark test runs
 * twice: once on a plain generated document and once after a header part has been added to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Vml;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace LanlaVo.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Opens the package read-only, so no assertion can write changes back into the byte array
        /// under test.
        /// </summary>
        static WordprocessingDocument Open(byte[] bytes) => WordprocessingDocument.Open(new MemoryStream(bytes), false);

        [Fact]
        public void MainWritesHelloAndHey()
        {
            // Main is called with no arguments, and the test reads the file it leaves at this
            // fixed path.
            string path = @"F:\AddWaterMarkDoc\AddWaterMarkDoc\docxfiletets.docx";
            // Deleting first keeps a file left by an earlier run from making the test pass when
            // Main wrote nothing.
            File.Delete(path);
            LanlaVoXML.LanlaVo.Main(new string[0]);
            using (WordprocessingDocument doc = Open(File.ReadAllBytes(path)))
            {
                Assert.Equal(new[] { "hello", "hey" }, doc.MainDocumentPart.Document.Body.Elements<Paragraph>().Select(p => p.InnerText));
            }
            File.Delete(path);
        }

        [Fact]
        public void GenerateDocumentWritesOneNormalParagraphPerString()
        {
            using (WordprocessingDocument doc = Open(LanlaVoXML.LanlaVo.GenerateDocument(new List<string> { "b", "a" })))
            {
                Paragraph[] paras = doc.MainDocumentPart.Document.Body.Elements<Paragraph>().ToArray();
                Assert.Equal(new[] { "b", "a" }, paras.Select(p => p.InnerText));
                // Every paragraph gets the Normal style id.
                Assert.All(paras, p => Assert.Equal("Normal", p.ParagraphProperties.ParagraphStyleId.Val.Value));
                // Sizes are in half-points, so "24" is 12 pt, and each paragraph holds exactly one
                // FontSize.
                Assert.All(paras, p => Assert.Equal("24", p.Descendants<FontSize>().Single().Val.Value));
            }
            // An empty list still gives a document whose body simply has no paragraphs.
            using (WordprocessingDocument doc = Open(LanlaVoXML.LanlaVo.GenerateDocument(new List<string>())))
            {
                Assert.Empty(doc.MainDocumentPart.Document.Body.Elements<Paragraph>());
            }
        }

        [Fact]
        public void AddWaterMarkPutsTheTextInTheHeaders()
        {
            byte[] input = LanlaVoXML.LanlaVo.GenerateDocument(new List<string> { "one", "two" });
            using (WordprocessingDocument doc = Open(LanlaVoXML.LanlaVo.AddWaterMark(input, "DRAFT")))
            {
                // An empty validation result means the added header and watermark markup fit the
                // schema.
                Assert.Empty(new OpenXmlValidator().Validate(doc));
                Body body = doc.MainDocumentPart.Document.Body;
                Assert.Equal(new[] { "one", "two" }, body.Elements<Paragraph>().Select(p => p.InnerText));
                // The body's single SectionProperties must point at a header through its first
                // HeaderReference, whose Id is the relationship id of the part.
                HeaderReference reference = body.Elements<SectionProperties>().Single().GetFirstChild<HeaderReference>();
                HeaderPart header = (HeaderPart)doc.MainDocumentPart.GetPartById(reference.Id);
                // Several TextPath elements may exist; the one with a String attribute carries the
                // watermark text.
                Assert.Equal("DRAFT", header.Header.Descendants<TextPath>().Single(t => t.String != null).String.Value);
            }

            // A document that has a header already gets the watermark there, and no second header.
            MemoryStream stream = new MemoryStream();
            // The bytes are copied into a growable MemoryStream because a stream built over a
            // fixed array cannot be resized when the package is saved.
            stream.Write(input, 0, input.Length);
            // Disposing the document writes the new header part into the stream before ToArray
            // reads it.
            using (WordprocessingDocument doc = WordprocessingDocument.Open(stream, true))
            {
                doc.MainDocumentPart.AddNewPart<HeaderPart>().Header = new Header(new Paragraph(new Run(new Text("head"))));
            }
            using (WordprocessingDocument doc = Open(LanlaVoXML.LanlaVo.AddWaterMark(stream.ToArray(), "COPY")))
            {
                // Single proves AddWaterMark reused the existing header instead of adding a second
                // one.
                HeaderPart header = doc.MainDocumentPart.HeaderParts.Single();
                // The original "head" text stays at the start, with the watermark added after it.
                Assert.StartsWith("head", header.Header.InnerText);
                Assert.Equal("COPY", header.Header.Descendants<TextPath>().Single(t => t.String != null).String.Value);
            }
        }
    }
}
