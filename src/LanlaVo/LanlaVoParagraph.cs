/*
 * Builds WordprocessingML paragraphs and runs for a Word document from a LanlaVoParagraph model
 * that carries text, style id, size, font and bold or italic flags. Plain paragraphs get one
 * formatted run. Bracketed text is split into plain and italic runs, with optional list numbering.
 * Footers and captions get PAGE and SEQ fields, and bookmarked paragraphs take their ids from
 * three static counters shared by every instance, so ids keep rising across all calls in the
 * process. Every paragraph or run that a method returns is newly built and has no parent yet.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LanlaVo
{
    public class LanlaVoParagraph
    {
        public Text text1 = new Text();
        public Run run1 = new Run();
        public RunProperties runProps1 = new RunProperties();
        public ParagraphProperties paraProps1 = new ParagraphProperties();
        public Paragraph para1 = new Paragraph();

        public string paraStyleId { get; set; }
        public string txt { get; set; }
        /// <summary>
        /// Half-points as text, the unit FontSize uses, so "24" is 12 pt; GenerateParagraph may
        /// write a default into it.
        /// </summary>
        public string size { get; set; }
        public string font { get; set; }
        public bool isBold { get; set; }
        public bool isItalic { get; set; }
        public UnderlineValues _underline { get; set; }
        public RunFonts runfonts1 { get; set; }

        /// <summary>
        /// These field parts are shared instance fields, so each footer appends its own copies of
        /// them; appending the same elements to a second run would throw, as they have a parent.
        /// </summary>
        private FieldChar fieldchar1 = new FieldChar() { FieldCharType = FieldCharValues.Begin };
        private FieldCode fieldcode = new FieldCode() { Space = SpaceProcessingModeValues.Preserve };
        private FieldChar fieldchar2 = new FieldChar() { FieldCharType = FieldCharValues.Separate };
        private FieldChar fieldchar3 = new FieldChar() { FieldCharType = FieldCharValues.End };

        /// <summary>
        /// Wraps the text in a run with no run properties; addText makes it space-preserving, so
        /// leading and trailing blanks survive.
        /// </summary>
        public Run GenRun(string txt)
        {
            Text text3 = new Text();
            text3 = addText(txt);
            Run run3 = new Run();
            run3 = addRun(text3);

            return run3;
        }




        /// <summary>
        /// Reads every setting from paraModel, not from this instance's fields, and builds one
        /// paragraph holding its style and a single run. Bold, italic and size are appended in that
        /// order, which is the order WordprocessingML expects inside run properties.
        /// </summary>
        public Paragraph GenerateParagraph(LanlaVoParagraph paraModel)
        {
            Paragraph para = new Paragraph();
            Text text2 = new Text() { Text = paraModel.txt };
            Run run2 = new Run();
            RunProperties runProps2 = new RunProperties();
            Bold bold = new Bold();

            if (paraModel.isBold) runProps2.Append(bold);
            if (paraModel.isItalic)
            {
                Italic italic = new Italic();
                runProps2.Append(italic);
            }

            // A Normal paragraph with no size gets 24 half-points, that is 12 pt; this also
            // writes "24" back into the model. Other styles with no size keep their style's size.
            if (paraModel.paraStyleId == "Normal" && paraModel.size == null)
            {
                paraModel.size = "24";
                FontSize fontsize = new FontSize() { Val = paraModel.size };
                runProps2.Append(fontsize);
            }
            else if (paraModel.size != null) runProps2.Append(new FontSize() { Val = paraModel.size });
            // PrependChild puts RunFonts ahead of any bold, italic or size already added, since
            // the fonts element comes first in the schema order; only the ASCII and high-ANSI
            // slots are set.
            if (paraModel.font != null) runProps2.PrependChild(new RunFonts() { Ascii = paraModel.font, HighAnsi = paraModel.font });
            run2.Append(runProps2);
            run2.Append(text2);

            ParagraphProperties paraProps2 = addParaProps(paraModel.paraStyleId);


            // The paragraph properties go in before the run because they must be the paragraph's
            // first child.
            para.Append(paraProps2, run2);

            return para;

        }




        /// <summary>
        /// Clones the four field parts on each call, so the same template elements are never
        /// attached twice. The label text comes before the page-number field in the same run.
        /// </summary>
        public Paragraph GenerateParaForFooter(LanlaVoParagraph paramModel)
        {
            Text text3 = new Text();
            text3 = addText(paramModel.txt);
            Run run3 = new Run();
            run3 = addRunForFooter(text3, (FieldChar)fieldchar1.CloneNode(true), (FieldCode)fieldcode.CloneNode(true), (FieldChar)fieldchar2.CloneNode(true), (FieldChar)fieldchar3.CloneNode(true));
            ParagraphProperties paraProps3 = addParaProps(paramModel.paraStyleId);
            Paragraph para = addPara(run3, paraProps3);
            return para;
        }



        /// <summary>
        /// Sizes are in twentieths of a point: 15840 by 12240 is 11 by 8.5 inches, set to
        /// landscape. Margins of 720 and 360 are a half and a quarter inch, and 1440 is one inch.
        /// Section properties inside a paragraph close a section, so these settings apply to the
        /// content from the previous section break up to this paragraph.
        /// </summary>
        public Paragraph PageOrientation()
        {
            Paragraph para = new Paragraph();
            ParagraphProperties paraProps2 = new ParagraphProperties();
            SectionProperties sectPr = new SectionProperties();
            PageSize pageSize = new PageSize { Width = 15840U, Height = 12240U, Orient = PageOrientationValues.Landscape };
            PageMargin pageMargin = new PageMargin { Top = 720, Right = 1440U, Bottom = 360, Left = 1440U, Header = 450U, Footer = 720U, Gutter = 0U };
            sectPr.Append(pageSize, pageMargin);
            paraProps2.Append(sectPr);
            para.Append(paraProps2);
            return para;
        }

        /// <summary>
        /// Closes a section of type next page; its section properties carry no page size or margins
        /// of their own.
        /// </summary>
        public Paragraph GenSectionBreak()
        {
            Paragraph para = new Paragraph();
            ParagraphProperties paraProps2 = new ParagraphProperties();
            SectionProperties sectPr = new SectionProperties();
            SectionType sectionType = new SectionType { Val = SectionMarkValues.NextPage };
            sectPr.Append(sectionType);

            paraProps2.Append(sectPr);
            para.Append(paraProps2);
            return para;
        }

        

        /// <summary>
        /// The break sits in its own run inside a paragraph with no properties, so that paragraph
        /// takes the document's default paragraph style.
        /// </summary>
        public Paragraph GenPageBreak() 
        {

            Paragraph para = new Paragraph();
            Run run = new Run();
            Break pageBreak = new Break() { Type = BreakValues.Page };
            run.Append(pageBreak);
            para.Append(run);
            return para;


        }

        /// <summary>
        /// Turns each bracketed part of paramModel.txt into an italic run and keeps the brackets as
        /// plain text. The model's txt is overwritten with whatever follows the last closing
        /// bracket. Example: "See [abc] and [de]f" gives plain "See [", italic "abc", plain " and
        /// [", italic "de" and the remainder "f", as start moves to 9 and then to 18.
        /// </summary>
        public Paragraph GenParaWithItalics(LanlaVoParagraph paramModel, int NumberingId)
        {
            Paragraph para1 = new Paragraph();
            // The lookarounds leave the brackets out of each match, and the lazy .*? stops at the
            // first "]", so "[]" yields an empty italic part.
            string pattern = @"(?<=\[)(.*?)(?=\])";
            MatchCollection matches = Regex.Matches(paramModel.txt, pattern);
            List<string> normal = new List<string>();
            List<string> italics = new List<string>();
            int start = 0;
            foreach (Match item in matches)
            {
                // Each plain part runs from the end of the previous "]" up to this match, taken
                // at the match's own position, so it includes the opening "[". A match that
                // starts inside the previous one's content ("[a[]") is skipped.
                if (item.Index < start) continue;
                normal.Add(paramModel.txt.Substring(start, item.Index - start));
                italics.Add(item.Value);
                // The extra 1 steps over the closing "]", which getItalic writes back itself.
                start = item.Index + item.Length + 1;
            }
            paramModel.txt = paramModel.txt.Substring(start);

            ParagraphProperties paraProps2 = addParaProps(paramModel.paraStyleId);
            // Only these two style ids get list numbering: level 0 for the first and level 1 for
            // the second, both using the NumberingId argument. For any other style the argument is
            // ignored.
            if (paramModel.paraStyleId == "GSAListParagraphalpha")
            {
                NumberingProperties numberingProperties = new NumberingProperties();
                NumberingLevelReference numberingLevelReference = new NumberingLevelReference() { Val = 0 };
                DocumentFormat.OpenXml.Wordprocessing.NumberingId numberingId = new DocumentFormat.OpenXml.Wordprocessing.NumberingId() { Val = NumberingId };
                numberingProperties.Append(numberingLevelReference, numberingId);
                paraProps2.Append(numberingProperties);
            }


            if (paramModel.paraStyleId == "GSAListParagraphalpha2")
            {
                NumberingProperties numberingProperties3 = new NumberingProperties();
                NumberingLevelReference numberingLevelReference3 = new NumberingLevelReference() { Val = 1 };
                DocumentFormat.OpenXml.Wordprocessing.NumberingId numberingId3 = new DocumentFormat.OpenXml.Wordprocessing.NumberingId() { Val = NumberingId };
                numberingProperties3.Append(numberingLevelReference3, numberingId3);
                paraProps2.Append(numberingProperties3);
            }


        para1.Append(paraProps2);
            // Both lists are filled together in the loop, so they have the same count, and index i
            // pairs a plain part with the italic part that follows it.
            for (int i=0;i<normal.Count; i++)
            {
                    getNormal(normal[i],para1);
                // Every plain part ends with the "[" that opens the italic part after it.
                getItalic(italics[i], para1);
            }
            if (paramModel.txt != null) getNormal(paramModel.txt, para1);
            return para1;
        }

        /// <summary>
        /// Appends two runs to para: the italic text, then an unformatted "]".
        /// </summary>
        public void getItalic(string txt, Paragraph para)
        {
            Text text2 = addText(txt);
            Run run2 = new Run();
            RunProperties runProps2 = new RunProperties();
            Italic italic = new Italic();
            runProps2.Append(italic);
            run2.Append(runProps2, text2);

            Run run3 = new Run();
            // The closing bracket is written back as plain text, so "[abc]def" comes out as
            // "[" "abc" "]" "def".
            Text text3 = new Text() { Text = "]" };
            run3.Append(text3);
            para.Append(run2, run3);
        }
        /// <summary>
        /// Appends one unformatted run. The remainder after a final "]" is empty and still gets a
        /// run.
        /// </summary>
        public void getNormal(string txt, Paragraph para)
        {
            Text text2 = addText(txt);
            Run run2 = new Run();
            run2.Append( text2);

            para.Append(run2);
        }


        /// <summary>
        /// Lays out the text, then the field parts: begin, code, separate, end. Nothing lies
        /// between separate and end, so the field holds no stored result, and its number comes from
        /// Word evaluating the PAGE field.
        /// </summary>
        public Run addRunForFooter(Text txt, FieldChar fieldChar, FieldCode fieldCode, FieldChar fieldChar2, FieldChar fieldChar3)
        {
            Run run3 = new Run();
            run3.Append(txt);
            run3.Append(fieldChar);
            // Set on the element passed in, which GenerateParaForFooter supplies as a fresh clone,
            // so the shared template field code is left unchanged.
            fieldCode.Text = @" PAGE   \* MERGEFORMAT ";
            run3.Append(fieldCode);
            run3.Append(fieldChar2);
            run3.Append(fieldChar3);
            return run3;
        }




        /// <summary>
        /// Properties are appended ahead of the run, as the first child the schema requires.
        /// </summary>
        public Paragraph addPara(Run run, ParagraphProperties paraProps)
        {
            Paragraph para = new Paragraph();
            para.Append(paraProps, run);
            return para;
        }





        /// <summary>
        /// No other paragraph properties are set here; callers that need numbering append it
        /// afterwards.
        /// </summary>
        public ParagraphProperties addParaProps(string styleId)
        {
            ParagraphProperties paraProps2 = new ParagraphProperties();
            ParagraphStyleId paraStyle1 = new ParagraphStyleId() { Val = styleId };
            paraProps2.Append(paraStyle1);
            return paraProps2;
        }

        public Run addRun(Text txt)
        {
            Run run3 = new Run();
            run3.Append(txt);
            return run3;
        }

        /// <summary>
        /// Space preserve keeps leading and trailing blanks, such as in " and [", which Word would
        /// otherwise trim. The constructor already sets the text, so the second assignment stores
        /// the same value.
        /// </summary>
        public Text addText(string txt)
        {

            Text text3 = new Text(txt) { Space = SpaceProcessingModeValues.Preserve };
            text3.Text = txt;
            return text3;



        }

        /// <summary>
        /// Builds a table caption: a SEQ Table number field followed by the text, wrapped in the
        /// next ListTable bookmark.
        /// </summary>
        public Paragraph GenParaWithTabeBookmark(LanlaVoParagraph paramModel)
        {

            Text text3 = new Text();
            text3 = addText(paramModel.txt);
            Run run3 = new Run();
            run3 = addRun2(text3);
            ParagraphProperties paraProps3 = addParaProps(paramModel.paraStyleId);
           
            Paragraph para = addParaWithTableBookMark(run3, paraProps3, paramModel);
           


            return para;
        }



        /// <summary>
        /// Builds a figure caption: a SEQ Figure number field followed by the text, wrapped in the
        /// next ListOfFigures bookmark.
        /// </summary>
        public Paragraph GenParaWithFigureBookmark(LanlaVoParagraph paramModel)
        { 
            Text text3 = new Text();
            text3 = addText(paramModel.txt);
            Run run3 = new Run();
            run3 = addRun3(text3);
            ParagraphProperties paraProps3 = addParaProps(paramModel.paraStyleId);
            Paragraph para = addParaWithFigureBookMark(run3, paraProps3, paramModel);
            return para;
        }

        /// <summary>
        /// These counters are static, so all instances share them, and nothing in this class resets
        /// them; numbering continues across every document built in the same process. Example:
        /// after two TOC bookmarks and one table bookmark, the next figure bookmark is named
        /// "ListOfFigures0" with id "3".
        /// </summary>
        private static int tocBookmarkCount = 0;
        private static int tableBookmarkCount = 0;
        private static int figureBookmarkCount = 0;
        // A bookmark id must be a number, unique in the document. Each bookmark adds one to one
        // counter, so their sum is a number that no earlier bookmark has taken.
        private static string bookmarkId => (tocBookmarkCount + tableBookmarkCount + figureBookmarkCount).ToString();

        public Paragraph addParaWithTableBookMark(Run run, ParagraphProperties paraProps,LanlaVoParagraph paramod)
        {
            Paragraph para = new Paragraph();
            // The name, such as "ListTable0", and the id used here must match the ones in the
            // bookmark end. Incrementing happens only after both are built.
            BookmarkStart bms2 = new BookmarkStart() { Name = "ListTable" + tableBookmarkCount, Id = bookmarkId };
            BookmarkEnd bme2 = new BookmarkEnd() { Id = bookmarkId };
            para.Append(paraProps, bms2, run, bme2);
            tableBookmarkCount++;
            return para;
        }

        /// <summary>
        /// Same steps as the table version, with the figure counter and the ListOfFigures name
        /// prefix.
        /// </summary>
        public Paragraph addParaWithFigureBookMark(Run run, ParagraphProperties paraProps, LanlaVoParagraph paramod)
        {
                Paragraph para = new Paragraph();
                BookmarkStart bms2 = new BookmarkStart() { Name = "ListOfFigures" + figureBookmarkCount, Id = bookmarkId };
                BookmarkEnd bme2 = new BookmarkEnd() { Id = bookmarkId };
                para.Append(paraProps, bms2, run, bme2);
                figureBookmarkCount++;
                return para;
        
        }

        public Run addRun2(Text txt)
        {
            Run run3 = new Run();
            FieldChar fieldChar2 = new FieldChar() { FieldCharType = FieldCharValues.Begin };
            run3.Append(fieldChar2);

            FieldCode fieldCode3 = new FieldCode() { Space = SpaceProcessingModeValues.Preserve };
            // The SEQ field numbers tables in document order, and "\s 1" restarts the count at
            // each Heading 1. The caption text follows the field's end, so updating fields in Word
            // puts the number before it and leaves the text.
            fieldCode3.Text = " SEQ Table \\* ARABIC \\s 1 ";
            run3.Append(fieldCode3);
            FieldChar fieldChar3 = new FieldChar() { FieldCharType = FieldCharValues.Separate };
            run3.Append(fieldChar3);

            FieldChar fieldChar4 = new FieldChar() { FieldCharType = FieldCharValues.End };
            run3.Append(fieldChar4);
            run3.Append(txt);
            return run3;
        }

        /// <summary>
        /// Same field layout as addRun2 but with a Figure sequence, so figures and tables are
        /// numbered independently.
        /// </summary>
        public Run addRun3(Text txt)
        {
            Run run3 = new Run();
            FieldChar fieldChar2 = new FieldChar() { FieldCharType = FieldCharValues.Begin };
            run3.Append(fieldChar2);

            FieldCode fieldCode3 = new FieldCode() { Space = SpaceProcessingModeValues.Preserve };
            fieldCode3.Text = " SEQ Figure \\* ARABIC \\s 1 ";
            run3.Append(fieldCode3);
            FieldChar fieldChar3 = new FieldChar() { FieldCharType = FieldCharValues.Separate };
            run3.Append(fieldChar3);

            FieldChar fieldChar4 = new FieldChar() { FieldCharType = FieldCharValues.End };
            run3.Append(fieldChar4);
            run3.Append(txt);
            return run3;
        }

        /// <summary>
        /// Builds a plain text run with no field, wrapped in the next TOC bookmark.
        /// </summary>
        public Paragraph GenParaWithBookmark(LanlaVoParagraph paramModel)
        {

            Text text3 = new Text();
            text3 = addText(paramModel.txt);
            Run run3 = new Run();
            run3 = addRun(text3);
            ParagraphProperties paraProps3 = addParaProps(paramModel.paraStyleId);
           
            Paragraph para = addParaWithBookMark(run3, paraProps3, paramModel);

        

            return para;
        }

        public Paragraph addParaWithBookMark(Run run, ParagraphProperties paraProps, LanlaVoParagraph paramod)
        {
            Paragraph para = new Paragraph();
            // TOC names use their own counter while the id uses the shared sum, so a name such as
            // "TOC2" and its id can differ once table or figure bookmarks exist.
            BookmarkStart bms2 = new BookmarkStart() { Name = "TOC" + tocBookmarkCount, Id = bookmarkId };
            BookmarkEnd bme2 = new BookmarkEnd() { Id = bookmarkId };
            para.Append(paraProps, bms2, run, bme2);
            tocBookmarkCount++;
            return para;
        }
    }
}
