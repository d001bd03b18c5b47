/*
 * Tests for paragraph builders: the AddPara-style methods shared by RSXMLDocHandler and
 * LanlaVoXML.LanlaVo, and the LanlaVoParagraph generators for italics, footers, bookmarks and
 * bold/italic flags. The builder test wires a package, main part and body into the builder by
 * hand, calls each method once, and checks that each call appended one paragraph in order. The
 * other tests call LanlaVoParagraph generators directly and inspect the returned Paragraph's runs,
 * field codes and bookmark names and ids, including that repeated calls give numbered, distinct
 * bookmarks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace LanlaVo.Tests
{
    public class ParagraphTests
    {
        /// <summary>
        /// The same call script runs against both builder classes.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BuilderAppendsParagraphsInCallOrder(bool onHandler)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Create(new MemoryStream(), WordprocessingDocumentType.Document, true))
            {
                // dynamic binds the members by name on whichever class is picked; the cast to
                // object lets both branches of the conditional share a type.
                dynamic builder = onHandler ? new RSXMLDocHandler() : (object)new LanlaVoXML.LanlaVo();
                builder.document = doc;
                builder.mainPart = doc.AddMainDocumentPart();
                builder.mainPart.Document = new Document();
                // Builder methods append to this body, so it must be set before any of them is
                // called.
                builder.body = builder.mainPart.Document.AppendChild(new Body());

                builder.AddPara("normal");
                builder.AddPara("heading", "Heading1");
                builder.AddParaWithItalics("level0", "GSAListParagraphalpha", 5);
                builder.AddParaWithItalics("level1", "GSAListParagraphalpha2", 7);
                builder.AddParaWithItalics("plain", "Normal", 9);
                builder.PageBreak();
                builder.SectionBreak();
                builder.LandscapePageOrientation();

                Paragraph[] paras = ((Body)builder.body).Elements<Paragraph>().ToArray();
                // Each of the eight builder calls, the breaks and the orientation change included,
                // must add exactly one paragraph.
                Assert.Equal(8, paras.Length);
                Assert.Equal("24", paras[0].Descendants<FontSize>().Single().Val.Value);
                Assert.Equal("Heading1", paras[1].ParagraphProperties.ParagraphStyleId.Val.Value);
                // A heading gets its style only, with no explicit font size.
                Assert.Empty(paras[1].Descendants<FontSize>());
                NumberingProperties level0 = paras[2].ParagraphProperties.NumberingProperties;
                // "GSAListParagraphalpha" maps to list level 0 and "GSAListParagraphalpha2" to
                // level 1, each keeping the numbering id passed in.
                Assert.Equal((0, 5), (level0.NumberingLevelReference.Val.Value, level0.NumberingId.Val.Value));
                NumberingProperties level1 = paras[3].ParagraphProperties.NumberingProperties;
                Assert.Equal((1, 7), (level1.NumberingLevelReference.Val.Value, level1.NumberingId.Val.Value));
                Assert.Equal(new[] { "level0", "level1", "plain" }, paras.Skip(2).Take(3).Select(p => p.InnerText));
                // With the Normal style no numbering is attached, even though an id was passed.
                Assert.Null(paras[4].ParagraphProperties.NumberingProperties);
                Assert.Equal(BreakValues.Page, paras[5].Descendants<Break>().Single().Type.Value);
                Assert.Equal(SectionMarkValues.NextPage, paras[6].Descendants<SectionType>().Single().Val.Value);
                PageSize size = paras[7].Descendants<PageSize>().Single();
                // Sizes are in twips (1440 per inch): 15840 by 12240 is 11 by 8.5 inches, wide
                // side first.
                Assert.Equal((15840u, 12240u, PageOrientationValues.Landscape), (size.Width.Value, size.Height.Value, size.Orient.Value));
            }
        }

        [Fact]
        public void ParaWithItalicsKeepsTheTextAndItalicisesOnlyBracketContents()
        {
            foreach ((string line, string[] italics) in new[]
            {
                ("Type hello as [hello] or [bye] now", new[] { "hello", "bye" }),
                ("x[]y", new[] { "" }),
                ("[a[]", new[] { "a[" }),
            })
            {
                Paragraph para = new LanlaVoParagraph().GenParaWithItalics(new LanlaVoParagraph { txt = line, paraStyleId = "Normal" }, 3);
                // The brackets stay in the text; only formatting changes.
                Assert.Equal(line, para.InnerText);
                // Case traces: "[hello]" and "[bye]" give two italic runs; "x[]y" gives one empty
                // italic run; in "[a[]" the first '[' opens and everything up to the next ']' is
                // italic, so the inner '[' is included.
                Assert.Equal(italics, para.Elements<Run>().Where(r => r.RunProperties?.Italic != null).Select(r => r.InnerText));
            }
        }

        [Fact]
        public void ParagraphKindsHoldTheirFieldsBookmarksAndFlags()
        {
            LanlaVoParagraph model = new LanlaVoParagraph { txt = "Page ", paraStyleId = "Footer" };
            // The footer paragraph is one run holding the text first and then a PAGE field code.
            Run footer = model.GenerateParaForFooter(model).Elements<Run>().Single();
            Assert.Equal("Page ", Assert.IsType<Text>(footer.FirstChild).Text);
            Assert.Contains("PAGE", footer.GetFirstChild<FieldCode>().Text);
            // A second call on the same model still yields a single field code.
            Assert.Contains("PAGE", model.GenerateParaForFooter(model).Descendants<FieldCode>().Single().Text);

            model = new LanlaVoParagraph { txt = "caption", paraStyleId = "Caption" };
            List<int> ids = new List<int>();
            // Each entry pairs a bookmark generator with its bookmark name prefix and, where it
            // has one, the SEQ field its caption run must hold.
            foreach ((System.Func<LanlaVoParagraph, Paragraph> generate, string name, string field) in new (System.Func<LanlaVoParagraph, Paragraph>, string, string)[]
            {
                (model.GenParaWithBookmark, "TOC", null),
                (model.GenParaWithTabeBookmark, "ListTable", "SEQ Table"),
                (model.GenParaWithFigureBookmark, "ListOfFigures", "SEQ Figure"),
            })
            {
                Paragraph first = generate(model), second = generate(model);
                string firstName = first.GetFirstChild<BookmarkStart>().Name.Value;
                Assert.StartsWith(name, firstName);
                int number = int.Parse(firstName.Substring(name.Length));
                // The suffix after the prefix is a number, and the next call's is one higher, so
                // each generator counts its calls.
                Assert.Equal(name + (number + 1), second.GetFirstChild<BookmarkStart>().Name.Value);
                // The bookmark wraps the paragraph: BookmarkStart first, BookmarkEnd last.
                Assert.IsType<BookmarkEnd>(first.LastChild);
                foreach (Paragraph para in new[] { first, second })
                {
                    ids.Add(int.Parse(para.GetFirstChild<BookmarkStart>().Id.Value));
                    // The end's id must equal the start's id so the pair closes the right
                    // bookmark.
                    Assert.Equal(ids.Last().ToString(), ((BookmarkEnd)para.LastChild).Id.Value);
                }
                Assert.Equal("caption", first.Descendants<Text>().Single().Text);
                if (field != null)
                {
                    Run run = first.Elements<Run>().Single();
                    Assert.Contains(field, run.GetFirstChild<FieldCode>().Text);
                    // The field run opens with a Begin FieldChar, and an End FieldChar comes just
                    // before the final Text, so the caption text follows the closed field.
                    Assert.Equal(FieldCharValues.Begin, ((FieldChar)run.FirstChild).FieldCharType.Value);
                    Assert.Equal(FieldCharValues.End, ((FieldChar)run.LastChild.PreviousSibling()).FieldCharType.Value);
                    Assert.IsType<Text>(run.LastChild);
                }
            }
            // All six bookmark ids across the three generators must differ from each other.
            Assert.Equal(ids.Count, ids.Distinct().Count());

            // isBold and isItalic each turn into exactly one Bold and one Italic element.
            Paragraph flagged = model.GenerateParagraph(new LanlaVoParagraph { txt = "t", paraStyleId = "Normal", isBold = true, isItalic = true });
            Assert.NotNull(flagged.Descendants<Bold>().Single());
            Assert.NotNull(flagged.Descendants<Italic>().Single());
            // Without the flag no Bold element is emitted at all.
            Assert.Empty(model.GenerateParagraph(new LanlaVoParagraph { txt = "t", paraStyleId = "Normal" }).Descendants<Bold>());
        }
    }
}
