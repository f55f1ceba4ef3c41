/*
 * Drives the ElraZo form through its private controls and handlers with the Ui helper, exporting
 * fonts into fresh temp folders and checking the C header and .mdcfont it writes. Export picks the
 * format and save filter, clicks Export, answers the save dialog and returns the single file
 * written. MdcFont parses the binary layout, CheckLayout checks its offsets, and HeaderRows pulls
 * the byte rows and previews out of the header. Tests fill the boxes first and then call a KeyDown
 * or Export handler. Header and .mdcfont exports from the same form are then compared byte for
 * byte, with previews read low bit first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ElraZo;
using Xunit;

namespace Tests
{
    public class ElraZoTests
    {
        /// <summary>
        /// Exports through the Export button, accepting the save dialog in a fresh folder with the
        /// given filter (1 = C header, 2 = .mdcfont). Returns the file written.
        /// </summary>
        internal static string Export(Form1 form, string format, int filter)
        {
            // The combo box text picks the output format, such as "1-Bit Bitmap" or "2-Bit
            // Bitmap".
            Ui.Get<ComboBox>(form, "cmbBoxOutputFormat").Text = format;
            SaveFileDialog dialog = Ui.Get<SaveFileDialog>(form, "saveFileDialog1");
            // Each export gets a new temp folder, so Single below finds just the file this export
            // wrote under whatever name the form proposes.
            dialog.InitialDirectory = Ui.NewFolder();
            dialog.FilterIndex = filter;
            // Exactly one box, titled Export Font, must open; an error box would add a second
            // title and fail here.
            Assert.Equal(new[] { "Export Font" }, Ui.Accepting(form, () => Ui.Call(form, "btnExport_Click", null, EventArgs.Empty)));
            return Directory.GetFiles(dialog.InitialDirectory).Single();
        }

        /// <summary>
        /// Only fills the range boxes, e.g. "0x41" and "3" for A to C; the test then presses Return
        /// or exports to use them.
        /// </summary>
        static Form1 WithRange(string first, string count)
        {
            Form1 form = new Form1();
            Ui.Get<TextBox>(form, "txtBoxFirstChar").Text = first;
            Ui.Get<TextBox>(form, "txtBoxNumChars").Text = count;
            return form;
        }

        /// <summary>An .mdcfont: header fields, char widths and offsets, pixel bytes.</summary>
        internal class MdcFont
        {
            /// <summary>
            /// Header fields in file order: two bytes, a 16-bit height and four 32-bit words, 20
            /// bytes in all, read little-endian by BinaryReader.
            /// </summary>
            public byte Version, Format;
            public ushort Height;
            public uint Count, First, TableOffset, PxOffset;
            public List<ushort> Widths = new List<ushort>();
            /// <summary>
            /// Offsets are relative to the start of the pixel data: CheckLayout expects the first
            /// one to be 0.
            /// </summary>
            public List<uint> Offsets = new List<uint>();
            public byte[] Px;

            public MdcFont(byte[] file)
            {
                using (BinaryReader r = new BinaryReader(new MemoryStream(file)))
                {
                    Version = r.ReadByte(); Format = r.ReadByte(); Height = r.ReadUInt16();
                    Count = r.ReadUInt32(); First = r.ReadUInt32(); TableOffset = r.ReadUInt32(); PxOffset = r.ReadUInt32();
                    // The table is read right after the header and the pixels right after the
                    // table, without seeking; CheckLayout confirms that TableOffset and PxOffset
                    // agree with this.
                    for (int i = 0; i < Count; i++)
                    {
                        Widths.Add(r.ReadUInt16());
                        // Each table entry is 8 bytes: a 16-bit width, a 16-bit word that must be
                        // 0, and a 32-bit pixel offset.
                        Assert.Equal(0, r.ReadUInt16());
                        Offsets.Add(r.ReadUInt32());
                    }
                    // Asking for the whole file length returns only what remains, so Px holds
                    // every byte after the table.
                    Px = r.ReadBytes(file.Length);
                }
            }
        }

        /// <summary>Checks the header of the default range (95 chars from 0x20), the 8-byte entries and that each char's rows fill its offset step.</summary>
        static MdcFont CheckLayout(string path, int pixelsPerByte)
        {
            MdcFont font = new MdcFont(File.ReadAllBytes(path));
            Assert.Equal(".mdcfont", Path.GetExtension(path));
            // TableOffset 20 is the header size, and PxOffset is 20 + 95 × 8 = 780, the end of the
            // table.
            Assert.Equal(new uint[] { 0x20, 95, 20, 20 + 95 * 8 }, new[] { font.First, font.Count, font.TableOffset, font.PxOffset });
            uint offset = 0;
            for (int i = 0; i < 95; i++)
            {
                Assert.Equal(offset, font.Offsets[i]);
                // Each char takes ceil(width / pixelsPerByte) bytes per row times the height:
                // width 5 gives 1 byte a row at 8 pixels per byte (1-bit) and 2 bytes at 4
                // (2-bit).
                offset += (uint)((font.Widths[i] + pixelsPerByte - 1) / pixelsPerByte * font.Height);
            }
            // The running offset must land exactly on the end of the pixel data, so no byte is
            // left over or missing.
            Assert.Equal(offset, (uint)font.Px.Length);
            return font;
        }

        /// <summary>The .h pixel rows: each row's bytes and its '#'/'-' preview.</summary>
        static List<Tuple<byte[], string>> HeaderRows(string text)
        {
            // Cuts the text down to the pixel array, from its declaration to the first closing
            // "};" after it.
            string px = text.Substring(text.IndexOf("_pxdata[] = {"));
            px = px.Substring(0, px.IndexOf("};"));
            // Group 1 holds the hex bytes of a row and group 2 its preview after " //  "; lines
            // without a preview are not matched.
            return Regex.Matches(px, @"((?:0x[0-9A-F]{2}(?:, )?)+) //  ([#-]+)")
                .Cast<Match>()
                .Select(m => Tuple.Create(
                    m.Groups[1].Value.Split(new[] { ", " }, StringSplitOptions.None).Select(b => Convert.ToByte(b, 16)).ToArray(),
                    m.Groups[2].Value))
                .ToList();
        }

        [Fact]
        public void StartListsFontsAndShowsTheDefaultRange()
        {
            using (Form1 form = new Form1())
            {
                Assert.NotEmpty(Ui.Get<ComboBox>(form, "cmbBxFontName").Items);
                string sample = Ui.Get<Label>(form, "lblTextSample").Text;
                // Each char of the default range is followed by a space and one more space ends
                // the text, so the space char itself gives the two leading spaces.
                Assert.StartsWith("  ! \" # $ %", sample);
                Assert.EndsWith("} ~  ", sample);
                // The ampersand is written doubled, since a WinForms Label shows a single & as a
                // mnemonic underline.
                Assert.Contains("&&", sample);
            }
        }

        [Fact]
        public void EnterInTheBoxesRebuildsFontAndSample()
        {
            using (Form1 form = WithRange("0x41", "3"))
            {
                ComboBox names = Ui.Get<ComboBox>(form, "cmbBxFontName");
                names.SelectedItem = "DejaVu Serif";
                Ui.Get<ComboBox>(form, "cmbBoxFontSize").Text = "12";
                Ui.Get<CheckBox>(form, "checkBoxBold").Checked = true;
                // Return in the count box applies the range, font name, size and bold to the
                // sample: A, B and C each get a space, plus one trailing space.
                Ui.Call(form, "txtBoxNumChars_KeyDown", null, new KeyEventArgs(Keys.Return));
                Label sample = Ui.Get<Label>(form, "lblTextSample");
                Assert.Equal("A B C  ", sample.Text);
                Assert.Equal(new object[] { "DejaVu Serif", 12f, true }, new object[] { sample.Font.Name, sample.Font.Size, sample.Font.Bold });
            }
        }

        /// <summary>
        /// Each row breaks one setting: a size that is not a number, a size of 0, a range starting
        /// at 0xFFFF, and a count of 0.
        /// </summary>
        [Theory]
        [InlineData("abc", "0x0020", "95")]
        [InlineData("0", "0x0020", "95")]
        [InlineData("8", "0xFFFF", "1")]
        [InlineData("8", "0x0020", "0")]
        public void BadSizeOrRangeShowsAnErrorAndBlocksExport(string size, string first, string count)
        {
            using (Form1 form = new Form1())
            {
                Ui.Get<ComboBox>(form, "cmbBoxFontSize").Text = size;
                Ui.Get<TextBox>(form, "txtBoxFirstChar").Text = first;
                Ui.Get<TextBox>(form, "txtBoxNumChars").Text = count;
                // Return in the size box runs the check and must raise exactly one box titled
                // ElraZo Error.
                Assert.Equal(new[] { "ElraZo Error" }, Ui.Accepting(form, () => Ui.Call(form, "cmbBoxFontSize_KeyDown", null, new KeyEventArgs(Keys.Return))));
                // Export checks the settings again: the error box shows, and no save dialog.
                Assert.Equal(new[] { "ElraZo Error" }, Ui.Accepting(form, () => Ui.Call(form, "btnExport_Click", null, EventArgs.Empty)));
            }
        }

        [Theory]
        [InlineData("1-Bit Bitmap", "seVELRENIA_BITMAP_1BIT", 1)]
        [InlineData("2-Bit Bitmap", "seVELRENIA_BITMAP_2BIT", 2)]
        public void ExportsACHeader(string format, string kind, int previewCharsPerPixel)
        {
            using (Form1 form = new Form1())
            {
                // Filter 1 saves a C header; the proposed name ends in the bit count, as 1bit.h or
                // 2bit.h, and its base name prefixes every C symbol.
                string path = Export(form, format, 1);
                string name = Path.GetFileNameWithoutExtension(path);
                Assert.EndsWith(format[0] + "bit.h", path);
                string text = File.ReadAllText(path);
                Assert.Contains("const seVELRENIA_GFX_FontChar " + name + "_charstbl[] = {", text);
                // 0x7E, the last char of the default range, appears in the char table comments.
                Assert.Contains("// /* Unicode 0x0000007E */", text);
                Assert.Contains("const seVELRENIA_GFX_FontStruct " + name + " = {\n    " + kind + ",", text);
                // The struct holds the count 0x5F (95) and the first char 0x20, then casts of the
                // char table and pixel array.
                Assert.Contains("0x0000005F,\n    0x00000020,\n    (seVELRENIA_GFX_FontChar *) " + name + "_charstbl,\n    (uint8_t *) " + name + "_pxdata,", text);
                List<Tuple<byte[], string>> rows = HeaderRows(text);
                Assert.Contains(rows, r => r.Item2.Contains("#"));
                // Bytes per row must be ceil(pixels / pixels per byte), with pixels = preview
                // length / previewCharsPerPixel: a 2-bit preview of 10 chars is 5 pixels, and (5 +
                // 3) / 4 = 2 bytes.
                Assert.All(rows, r => Assert.Equal(r.Item1.Length, (r.Item2.Length / previewCharsPerPixel + 8 / previewCharsPerPixel - 1) / (8 / previewCharsPerPixel)));
            }
        }

        [Fact]
        public void ExportsA1BitMdcfont()
        {
            using (Form1 form = new Form1())
            {
                // Filter 2 saves an .mdcfont; 1-bit packs 8 pixels per byte.
                MdcFont font = CheckLayout(Export(form, "1-Bit Bitmap", 2), 8);
                Assert.Equal(new byte[] { 0, 0 }, new[] { font.Version, font.Format });
                // At least one nonzero byte shows that glyphs were drawn rather than left blank.
                Assert.Contains(font.Px, b => b != 0);
            }
        }

        [Fact]
        public void ExportsA2BitMdcfont()
        {
            using (Form1 form = new Form1())
            {
                MdcFont font = CheckLayout(Export(form, "2-Bit Bitmap", 2), 4);
                // Format 1 is the 2-bit code, as seVELRENIA_BITMAP_2BIT in the C header.
                Assert.Equal(new byte[] { 1, 1 }, new[] { font.Version, font.Format });
                // A pair holds the top two alpha bits: anti-aliased edges give 1 and 2 as well as
                // blank 0 and full 3.
                Assert.Equal(new[] { 0, 1, 2, 3 }, font.Px.SelectMany(b => Enumerable.Range(0, 4).Select(n => b >> 2 * n & 3)).Distinct().OrderBy(v => v));
            }
        }

        [Theory]
        [InlineData("1-Bit Bitmap", 1)]
        [InlineData("2-Bit Bitmap", 2)]
        public void HeaderAndMdcfontHoldTheSamePixelsLowBitFirst(string format, int bitsPerPixel)
        {
            using (Form1 form = WithRange("0x41", "4"))
            {
                Ui.Get<ComboBox>(form, "cmbBoxFontSize").Text = "14";
                // Both exports run on the same form with the same settings, each into its own new
                // folder.
                List<Tuple<byte[], string>> rows = HeaderRows(File.ReadAllText(Export(form, format, 1)));
                MdcFont font = new MdcFont(File.ReadAllBytes(Export(form, format, 2)));
                // The header rows, joined in order, must be exactly the .mdcfont pixel bytes.
                Assert.Equal(font.Px, rows.SelectMany(r => r.Item1).ToArray());
                // Preview char k stands for bit k of the row: '#' is a set bit. In 2-bit rows the
                // pair of pixel x is bits 2x (alpha bit 6) and 2x+1 (alpha of 128 or more).
                foreach (Tuple<byte[], string> row in rows)
                    for (int k = 0; k < row.Item2.Length; k++)
                        Assert.Equal(row.Item2[k] == '#', (row.Item1[k / 8] >> (k % 8) & 1) == 1);
                // Each row's preview has width × bitsPerPixel chars and each char has Height rows,
                // so the preview total divided by Height is the sum of width × bitsPerPixel: four
                // 8-wide 1-bit chars give 32.
                Assert.Equal(font.Widths.Sum(w => w * bitsPerPixel), rows.Sum(r => r.Item2.Length) / font.Height);
            }
        }

        [Fact]
        public void MonospacedGivesEveryGlyphTheSameWidth()
        {
            using (Form1 form = new Form1())
            {
                Ui.Get<CheckBox>(form, "chckBoxMono").Checked = true;
                MdcFont font = CheckLayout(Export(form, "1-Bit Bitmap", 2), 8);
                // All 95 chars share one width.
                Assert.Single(font.Widths.Distinct());
            }
        }
    }
}
