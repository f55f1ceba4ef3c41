/* ElraZo.cs  */

using System;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ElraZo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Stream shared by both exporters. Each one opens it with FileMode.Create, which replaces
        /// an existing file, and disposes it in its own finally block.
        /// </summary>
        private FileStream fs = null;
        /// <summary>
        /// Font built by SettingsChaged from the current choices. Rendering and measuring read it,
        /// and each successful re-read of the controls replaces it and disposes the old instance.
        /// </summary>
        private Font globalFont;
        /// <summary>
        /// SettingsChaged clears this first and sets it again only after every step succeeds, so
        /// btnExport_Click exports only when the last read of the controls was valid.
        /// </summary>
        bool settingsValid = true;
        /// <summary>
        /// While this is true, resizeLabel returns at once. SettingsChaged and resizeLabel set it
        /// to keep the sample label from re-measuring itself on every small change.
        /// </summary>
        bool mGrowing = false;
        /// <summary>
        /// First code point of the exported range, parsed by SettingsChaged. The last code is
        /// firstChar - 1 + numChars, so 0x20 with 95 characters gives 0x7E.
        /// </summary>
        private int firstChar;
        private int numChars;
        /// <summary>
        /// Measuring surface on a 1x1 bitmap. It is used only for MeasureString and is never drawn
        /// on for output.
        /// </summary>
        private Graphics globalGraphics;
        private Bitmap globalBitmap;

        // fixed width variable
        bool isFixedWidthVar = false;
        /// <summary>
        /// Widest trimmed glyph among codes 0x20 to 0x5A, worked out in btnExport_Click before each
        /// export. When isFixedWidthVar is set, CutEdges gives every glyph this width.
        /// </summary>
        int widthMonospaceVar = 0;

        public Form1()
        {
            // Designer setup must run first so the combo boxes and check boxes exist before they
            // are filled and read.
            InitializeComponent();
            globalBitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
            globalGraphics = Graphics.FromImage(globalBitmap);
            // Lists every installed family name. Picking one fires
            // cmbBxFontName_SelectedIndexChanged.
            foreach (FontFamily fm in FontFamily.Families)
                cmbBxFontName.Items.Add(fm.Name);
            // Builds the initial font and range from the designer defaults (8 point, start 0x0020,
            // 95 characters), so globalFont is set before anything is rendered.
            SettingsChaged();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Re-reads all controls, so text typed into the size or range boxes without pressing
            // Enter still takes effect. A failure shows a message and leaves settingsValid false.
            SettingsChaged();
            if (settingsValid)
            {
                // The suggested name is the font name with spaces turned into underscores, then
                // the size and a format suffix, e.g. "Microsoft_Sans_Serif_8_1bit".
                if (cmbBoxOutputFormat.Text == "1-Bit Bitmap")
                    saveFileDialog1.FileName = globalFont.OriginalFontName.Replace(" ", "_") + "_" + globalFont.Size.ToString() + "_1bit";
                else
                    saveFileDialog1.FileName = globalFont.OriginalFontName.Replace(" ", "_") + "_" + globalFont.Size.ToString() + "_2bit";

                DialogResult result = saveFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    //check if should be fixed width
                    isFixedWidthVar = false;
                    // isFixedWidthVar stays false during this loop, so each glyph is trimmed to
                    // its own ink and the maximum is the widest real glyph from 0x20 to 0x5A. The
                    // monospace flag is turned on only afterward, so the exporters'
                    // RenderCharacter calls then pad or cut every glyph to this width.
                    widthMonospaceVar = 0;
                    for (char c = (char)0x0020; c < (char)0x005B; c++)
                    {
                        // This bitmap is only measured, so it is disposed at once.
                        Bitmap b = RenderCharacter(c);
                        widthMonospaceVar = Math.Max(widthMonospaceVar, b.Width);
                        b.Dispose();
                    }
                    isFixedWidthVar = chckBoxMono.Checked;
                    // FilterIndex is 1-based and follows the dialog filter order: 1 is the C
                    // header and 2 the mdcfont binary. Any other value writes nothing.
                    switch (saveFileDialog1.FilterIndex)
                    {
                        case 1:
                            saveHFile();
                            break;
                        case 2:
                            saveBINFile();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the binary font: a 20-byte header, then one 8-byte record per glyph, then the
        /// packed pixel rows. BinaryWriter writes multi-byte values little-endian.
        /// </summary>
        private void saveBINFile()
        {
            // All glyphs are rendered up front because the header needs the count and the first
            // glyph's height, and the record table needs every width before any pixel byte is
            // written.
            List<Bitmap> bitmaps = new List<Bitmap>();

            try
            {
                // The loop variable is a char compared against an int. SettingsChaged keeps the
                // last code at or below 0xFFFE, so the char never wraps past 0xFFFF and the loop
                // ends.
                for (char c = (char)firstChar; c <= (firstChar - 1 + numChars); c++)
                {
                    Bitmap b = RenderCharacter(c);
                    bitmaps.Add(b);
                }

                try
                {

                    fs = new FileStream(saveFileDialog1.FileName, FileMode.Create);
                    // If the output format text matches neither branch below, the created file is
                    // left empty.
                    using (BinaryWriter file = new BinaryWriter(fs))
                    {
                        if (cmbBoxOutputFormat.Text == "1-Bit Bitmap")
                        {
                            file.Write((byte)0); //bin_version
                            file.Write((byte)0); //bin_eFontFormat ( 0 = 1BIT_BMP)
                            // Height comes from the first glyph only. CutEdges trims columns but
                            // keeps the height, so each glyph has the height that MeasureString
                            // gave it.
                            file.Write((ushort)bitmaps[0].Height); //height
                            file.Write((uint)bitmaps.Count); //number of chars
                            file.Write((uint)firstChar);//fist unicode char
                            // The header is 1 + 1 + 2 + 4 + 4 + 4 + 4 = 20 bytes, so the record
                            // table begins right after it.
                            file.Write((uint)20); //Offset for charstruct
                            // Each record is 2 + 2 + 4 = 8 bytes. For 95 glyphs the pixel data
                            // starts at 20 + 760 = 780.
                            file.Write((uint)(20 + bitmaps.Count * 8)); //Offset for pxdata
                            int byteOffset = 0;
                            int byteLength = 0;
                            for (int i = 0; i < bitmaps.Count; i++)
                            {
                                file.Write((ushort)(bitmaps[i].Width));  //Char width;
                                file.Write((ushort)0); //reserved;
                                // The offset is relative to the start of the pixel data and is the
                                // running sum of the earlier glyphs' sizes, so the first glyph is
                                // at 0.
                                file.Write((uint)byteOffset); //Starting byte of char pxData from start of pxData;

                                // Each row is padded to whole bytes. Width 10 needs ceil(10/8) = 2
                                // bytes per row, so a 13-row glyph takes 26 bytes and the next
                                // offset grows by 26. This must match how the pixel loop below
                                // pads its rows.
                                byteLength = (int)Math.Ceiling(bitmaps[i].Width / 8.0);
                                byteOffset = byteOffset + byteLength * bitmaps[i].Height;
                            }

                            // write the pxData
                            int bitOffset = 0;
                            // Bits fill from bit 0, so the leftmost pixel of each byte is its
                            // least significant bit.
                            byte memberArray = 0x00;
                            for (int i = 0; i < bitmaps.Count; i++)
                            {
                                bitOffset = 0;
                                for (int y = 0; y < bitmaps[i].Height; y++)
                                {
                                    for (int x = 0; x < bitmaps[i].Width; x++)
                                    {

                                        // Alpha at or above 128 counts as ink. RenderCharacter
                                        // draws white on transparent, so alpha alone carries the
                                        // coverage.
                                        if (bitmaps[i].GetPixel(x, y).A < 128)
                                        {
                                            memberArray = ClearBit(memberArray, bitOffset);
                                        }
                                        else
                                        {
                                            memberArray = SetBit(memberArray, bitOffset);
                                        }

                                        // After the 8th pixel (bitOffset 7) the byte is written
                                        // and the accumulator restarts at bit 0.
                                        if (bitOffset < 7)
                                        {
                                            bitOffset++;
                                        }
                                        else
                                        {
                                            file.Write(memberArray);
                                            memberArray = 0x00;
                                            bitOffset = 0;
                                        }

                                        // beging next row
                                        if (x == (bitmaps[i].Width - 1) && bitOffset != 0)
                                        {
                                            // A partly filled byte is flushed at row end so each
                                            // row starts on a byte boundary, matching the
                                            // ceil(width/8) sizing. With a width of 8 or 16 the
                                            // byte fills exactly, bitOffset is already 0, and
                                            // nothing extra is written.
                                            file.Write(memberArray);
                                            memberArray = 0x00;
                                            bitOffset = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else if (cmbBoxOutputFormat.Text == "2-Bit Bitmap")
                        {
                            // Same layout as the 1-bit branch, except the version and format bytes
                            // are 1 and each pixel takes two bits.
                            file.Write((byte)1); //bin_version
                            file.Write((byte)1); //bin_eFontFormat ( 1 = 2BIT_BMP)
                            file.Write((ushort)bitmaps[0].Height); //height
                            file.Write((uint)bitmaps.Count); //number of chars
                            file.Write((uint)firstChar);//fist unicode char
                            file.Write((uint)20); //Offset for charstruct
                            file.Write((uint)(20 + bitmaps.Count * 8)); //Offset for pxdata
                            int byteOffset = 0;
                            int byteLength = 0;
                            for (int i = 0; i < bitmaps.Count; i++)
                            {
                                file.Write((ushort)(bitmaps[i].Width));  //Char width;
                                file.Write((ushort)0); //reserved;
                                file.Write((uint)byteOffset); //Starting byte of char pxData from start of pxData;

                                // Four pixels fit in a byte, so width 10 needs ceil(10/4) = 3
                                // bytes per row.
                                byteLength = (int)Math.Ceiling(bitmaps[i].Width / 4.0);
                                byteOffset = byteOffset + byteLength * bitmaps[i].Height;
                            }

                            // write the pxData
                            int bitOffset = 0;
                            // Pixel k of a byte (k from 0 to 3) uses bit 2k as its low bit and bit
                            // 2k+1 as its high bit.
                            byte memberArray = 0x00;
                            for (int i = 0; i < bitmaps.Count; i++)
                            {
                                bitOffset = 0;
                                for (int y = 0; y < bitmaps[i].Height; y++)
                                {
                                    for (int x = 0; x < bitmaps[i].Width; x++)
                                    {
                                        Color col = bitmaps[i].GetPixel(x, y);

                                        // The high bit is alpha bit 7, set when alpha is at least
                                        // 128.
                                        if (col.A < 128)
                                        {
                                            memberArray = ClearBit(memberArray, 2 * bitOffset + 1);
                                        }
                                        else
                                        {
                                            memberArray = SetBit(memberArray, 2 * bitOffset + 1);
                                        }

                                        // The low bit is alpha bit 6, so the 2-bit value equals
                                        // alpha shifted right by 6. Alpha 200: the high bit is 1,
                                        // and 200 & 0x7F = 72 >= 64 gives a low bit of 1, so the
                                        // value is 3. Alpha 100 gives 0 and 1, so the value is 1.
                                        if ((col.A & 0x7F) < 64)
                                        {
                                            memberArray = ClearBit(memberArray, 2 * bitOffset);
                                        }
                                        else
                                        {
                                            memberArray = SetBit(memberArray, 2 * bitOffset);
                                        }

                                        // After the 4th pixel (bitOffset 3) the byte is full and
                                        // is written.
                                        if (bitOffset < 3)
                                        {
                                            bitOffset++;
                                        }
                                        else
                                        {
                                            file.Write(memberArray);
                                            memberArray = 0x00;
                                            bitOffset = 0;
                                        }

                                        // begin next row
                                        if (x == (bitmaps[i].Width - 1) && bitOffset != 0)
                                        {
                                            // A partial byte is flushed at row end, giving the
                                            // same padding as ceil(width/4).
                                            file.Write(memberArray);
                                            memberArray = 0x00;
                                            bitOffset = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // This also closes the stream if an error occurs before the using block owns
                    // it. Disposing a FileStream that is already disposed does nothing more.
                    if (fs != null)
                        fs.Dispose();
                }
            }
            finally
            {
                // Glyph bitmaps are disposed whether rendering or writing fails, including those
                // rendered before a failure.
                foreach (Bitmap b in bitmaps)
                {
                    b.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns b with bit i cleared, e.g. ClearBit(0xFF, 0) = 0xFE. For i from 0 to 7 the
        /// result stays within a byte.
        /// </summary>
        private byte ClearBit(byte b, int i)
        {
            int a = Convert.ToInt32(b);
            a = a & (~(1 << i));
            return Convert.ToByte(a);
        }

        /// <summary>
        /// Returns b with bit i set, e.g. SetBit(0x00, 7) = 0x80. Callers pass i from 0 to 7, so
        /// Convert.ToByte never overflows.
        /// </summary>
        private byte SetBit(byte b, int i)
        {
            int a = Convert.ToInt32(b);
            a = a | (1 << i);
            return Convert.ToByte(a);
        }

        /// <summary>
        /// Writes a C header with three parts: a width/offset table, a pixel byte array with a
        /// '#'/'-' preview of each row, and a struct tying them together. All three are named after
        /// the chosen file name without its extension.
        /// </summary>
        private void saveHFile()
        {

            // Glyphs are rendered up front for the same reason as in saveBINFile: the table needs
            // every width, and the struct needs the first glyph's height.
            List<Bitmap> bitmaps = new List<Bitmap>();

            try
            {
                for (char c = (char)firstChar; c <= (firstChar - 1 + numChars); c++)
                {
                    Bitmap b = RenderCharacter(c);
                    bitmaps.Add(b);
                }

                try
                {

                    fs = new FileStream(saveFileDialog1.FileName, FileMode.Create);
                    // Any output format text other than the two handled below leaves the file
                    // empty.
                    using (StreamWriter file = new StreamWriter(fs))
                    {
                        if (cmbBoxOutputFormat.Text == "1-Bit Bitmap")
                        {
                            file.Write("/* ElraZo.exe C header generated file ( {0} ) */\n\n", Path.GetFileName(saveFileDialog1.FileName));
                            // The file name without extension is used verbatim inside the table,
                            // pixel array and struct identifiers.
                            file.Write("  const seVELRENIA_GFX_FontChar {0}_charstbl[] = ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                            file.Write("{\n    ");

                            int byteOffset = 0;
                            bool isFirst = true;
                            int byteLength = 0;

                            for (int i = 0; i < bitmaps.Count; i++)
                            {

                                // Each entry's label is written just before the next entry. The
                                // first pass writes no label, and each later pass labels the
                                // previous code, i + firstChar - 1.
                                if (isFirst)
                                {
                                    isFirst = false;
                                }
                                else
                                {
                                    // Codes are shown as "0x" plus eight hex digits: PadLeft(9)
                                    // then Insert(1, "x") turns 0x7E into "00000007E" and then
                                    // "0x0000007E".
                                    file.Write(", // /* Unicode {0} */\n    ", (i + firstChar - 1).ToString("X").PadLeft(9, '0').Insert(1, "x"));
                                }

                                // Widths use four hex digits: 10 becomes "A", then "0000A", then
                                // "0x000A".
                                file.Write(bitmaps[i].Width.ToString("X").PadLeft(5, '0').Insert(1, "x")); //Char width;
                                file.Write(", ");
                                file.Write(byteOffset.ToString("X").PadLeft(9, '0').Insert(1, "x")); //Starting byte of char pxData from start of pxData;



                                // Offsets advance exactly as in the binary file, ceil(width/8)
                                // bytes per row.
                                byteLength = (int)Math.Ceiling(bitmaps[i].Width / 8.0);
                                byteOffset = byteOffset + byteLength * bitmaps[i].Height;
                            }
                            // Labels the last entry, whose code is firstChar - 1 + numChars.
                            file.Write(", // /* Unicode {0} */\n    ", (firstChar - 1 + numChars).ToString("X").PadLeft(9, '0').Insert(1, "x"));

                            file.Write("\n    };\n");

                            file.Write("\n\n");

                            file.Write("  const uint8_t {0}_pxdata[] = ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                            file.Write("{\n    ");
                            isFirst = true;

                            // memberArray[k] holds bit k of the byte being built, and
                            // FormatSharpBW turns the eight flags into "0xHH".
                            bool[] memberArray = new bool[] { false, false, false, false, false, false, false, false };
                            // Reused four-character buffer that is written as "0x" plus two hex
                            // digits.
                            char[] byteStrChars = new char[] { '0', 'x', '0', '0' };
                            // Bit position within the current byte. It is reset for each glyph and
                            // at every row end, so each row starts a new byte.
                            uint currentPos = 0;
                            for (int i = 0; i < bitmaps.Count; i++)
                            {
                                currentPos = 0; //reset bit counter
                                // Each glyph's bytes begin after a comment line naming its own
                                // code, i + firstChar.
                                file.Write("// /* Unicode {0} */\n  ", (i + firstChar).ToString("X").PadLeft(9, '0').Insert(1, "x"));
                                // Text preview of one row, one character per pixel, appended as a
                                // C comment after that row's bytes.
                                char[] pxArray = new char[bitmaps[i].Width];
                                for (int y = 0; y < bitmaps[i].Height; y++)
                                {
                                    // clear bits
                                    memberArray[0] = false; memberArray[1] = false; memberArray[2] = false; memberArray[3] = false;
                                    memberArray[4] = false; memberArray[5] = false; memberArray[6] = false; memberArray[7] = false;
                                    for (int x = 0; x < bitmaps[i].Width; x++)
                                    {

                                        // Same threshold as the binary exporter: alpha below 128
                                        // is blank and previews as '-'.
                                        if (bitmaps[i].GetPixel(x, y).A < 128)
                                        {
                                            memberArray[currentPos] = false;
                                            pxArray[x] = '-';
                                        }
                                        else
                                        {
                                            memberArray[currentPos] = true;
                                            pxArray[x] = '#';
                                        }

                                        if (currentPos < 7)
                                        {
                                            currentPos++;
                                        }
                                        else
                                        {
                                            FormatSharpBW(memberArray, byteStrChars);
                                            // Bytes are separated by ", " across rows and glyphs,
                                            // so the whole array stays one comma-separated list.
                                            // Only the very first byte gets a leading "  "
                                            // instead.
                                            if (isFirst)
                                            {
                                                isFirst = false;
                                                file.Write("  ");
                                            }
                                            else
                                            {
                                                file.Write(", ");
                                            }

                                            file.Write(byteStrChars);
                                            currentPos = 0;
                                            memberArray[0] = false; memberArray[1] = false; memberArray[2] = false; memberArray[3] = false;
                                            memberArray[4] = false; memberArray[5] = false; memberArray[6] = false; memberArray[7] = false;
                                        }

                                        // begin next row
                                        if (x == (bitmaps[i].Width - 1) && currentPos != 0)
                                        {

                                            // Flushes the partial byte at row end, with the unset
                                            // flags left false. A 10-pixel row therefore gives two
                                            // bytes, the second holding only bits 0 and 1.
                                            FormatSharpBW(memberArray, byteStrChars);
                                            if (isFirst)
                                            {
                                                isFirst = false;
                                                file.Write("  ");
                                            }
                                            else
                                            {
                                                file.Write(", ");
                                            }

                                            file.Write(byteStrChars);
                                            currentPos = 0;
                                            memberArray[0] = false; memberArray[1] = false; memberArray[2] = false; memberArray[3] = false;
                                            memberArray[4] = false; memberArray[5] = false; memberArray[6] = false; memberArray[7] = false;
                                        }
                                    }
                                    // pxArray is fully rewritten on each row, so the preview
                                    // written here always matches the row just emitted.
                                    string s = new string(pxArray);
                                    file.Write(" //  {0}", s);
                                    file.Write("\n  ");
                                }
                            }

                            file.Write("\n    };\n");

                            file.Write("\n\n");
                            // The struct fields are, in order: format tag, height, glyph count,
                            // first code, then pointers to the table and the pixel array.
                            file.Write("  const seVELRENIA_GFX_FontStruct {0} = ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                            file.Write("{\n    ");
                            file.Write("seVELRENIA_BITMAP_1BIT,\n    ");
                            // Height is taken from the first glyph, as in the binary header.
                            file.Write("{0},\n    ", bitmaps[0].Height.ToString("X").PadLeft(5, '0').Insert(1, "x")); //height
                            file.Write("{0},\n    ", bitmaps.Count.ToString("X").PadLeft(9, '0').Insert(1, "x")); //number of chars
                            file.Write("{0},\n    ", firstChar.ToString("X").PadLeft(9, '0').Insert(1, "x"));//fist unicode char
                            file.Write("(seVELRENIA_GFX_FontChar *) {0}_charstbl,\n    ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName)); //Offset for charstruct
                            file.Write("(uint8_t *) {0}_pxdata,", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName)); //Offset for pxdata
                            file.Write("\n    };\n");

                            file.Write("\n/* End of file */\n");
                        }
                        else if (cmbBoxOutputFormat.Text == "2-Bit Bitmap")
                        {

                            // The 2-bit header follows the 1-bit layout, with four pixels per byte
                            // and the 2-bit format tag.
                            file.Write("/* ElraZo.exe C header generated file ( {0} ) */\n\n", Path.GetFileName(saveFileDialog1.FileName));
                            file.Write("  const seVELRENIA_GFX_FontChar {0}_charstbl[] = ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                            file.Write("{\n    ");

                            int byteOffset = 0;
                            bool isFirst = true;
                            int byteLength = 0;

                            for (int i = 0; i < bitmaps.Count; i++)
                            {

                                if (isFirst)
                                {
                                    isFirst = false;
                                }
                                else
                                {
                                    file.Write(", // /* Unicode {0} */\n    ", (i + firstChar - 1).ToString("X").PadLeft(9, '0').Insert(1, "x"));
                                }

                                file.Write(bitmaps[i].Width.ToString("X").PadLeft(5, '0').Insert(1, "x")); //Char width;
                                file.Write(", ");
                                file.Write(byteOffset.ToString("X").PadLeft(9, '0').Insert(1, "x")); //Starting byte of char pxData from start of pxData;



                                // ceil(width/4) bytes per row, the same as the binary 2-bit
                                // layout.
                                byteLength = (int)Math.Ceiling(bitmaps[i].Width / 4.0);
                                byteOffset = byteOffset + byteLength * bitmaps[i].Height;
                            }
                            file.Write(", // /* Unicode {0} */\n    ", (firstChar - 1 + numChars).ToString("X").PadLeft(9, '0').Insert(1, "x"));

                            file.Write("\n    };\n");

                            file.Write("\n\n");

                            file.Write("  const uint8_t {0}_pxdata[] = ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                            file.Write("{\n    ");
                            isFirst = true;

                            bool[] memberArray = new bool[] { false, false, false, false, false, false, false, false };
                            char[] byteStrChars = new char[] { '0', 'x', '0', '0' };
                            uint currentPos = 0;
                            for (int i = 0; i < bitmaps.Count; i++)
                            {
                                currentPos = 0; //reset bit counter
                                file.Write("// /* Unicode {0} */\n  ", (i + firstChar).ToString("X").PadLeft(9, '0').Insert(1, "x"));
                                // Two preview characters per pixel, so each row's text is twice
                                // the glyph width.
                                char[] pxArray = new char[2 * bitmaps[i].Width];
                                for (int y = 0; y < bitmaps[i].Height; y++)
                                {
                                    // clear bits
                                    memberArray[0] = false; memberArray[1] = false; memberArray[2] = false; memberArray[3] = false;
                                    memberArray[4] = false; memberArray[5] = false; memberArray[6] = false; memberArray[7] = false;
                                    for (int x = 0; x < bitmaps[i].Width; x++)
                                    {
                                        Color col = bitmaps[i].GetPixel(x, y);
                                        // High bit 2k+1 is alpha bit 7. Its preview mark sits at
                                        // 2x+1, so for each pixel the low bit's mark prints first.
                                        if (col.A < 128)
                                        {
                                            memberArray[2 * currentPos + 1] = false;
                                            pxArray[2 * x + 1] = '-';
                                        }
                                        else
                                        {
                                            memberArray[2 * currentPos + 1] = true;
                                            pxArray[2 * x + 1] = '#';
                                        }
                                        // Low bit 2k is alpha bit 6, so each pair holds alpha
                                        // shifted right by 6.
                                        if ((col.A & 0x7F) < 64)
                                        {
                                            memberArray[2 * currentPos] = false;
                                            pxArray[2 * x] = '-';
                                        }
                                        else
                                        {
                                            memberArray[2 * currentPos] = true;
                                            pxArray[2 * x] = '#';
                                        }

                                        // Four 2-bit pixels fill a byte, so the byte is emitted
                                        // after currentPos reaches 3.
                                        if (currentPos < 3)
                                        {
                                            currentPos++;
                                        }
                                        else
                                        {
                                            FormatSharpBW(memberArray, byteStrChars);
                                            if (isFirst)
                                            {
                                                isFirst = false;
                                                file.Write("  ");
                                            }
                                            else
                                            {
                                                file.Write(", ");
                                            }

                                            file.Write(byteStrChars);
                                            currentPos = 0;
                                            memberArray[0] = false; memberArray[1] = false; memberArray[2] = false; memberArray[3] = false;
                                            memberArray[4] = false; memberArray[5] = false; memberArray[6] = false; memberArray[7] = false;
                                        }

                                        // begin next row
                                        if (x == (bitmaps[i].Width - 1) && currentPos != 0)
                                        {
                                            // A partial byte is flushed at row end, matching the
                                            // ceil(width/4) row size.
                                            FormatSharpBW(memberArray, byteStrChars);
                                            if (isFirst)
                                            {
                                                isFirst = false;
                                                file.Write("  ");
                                            }
                                            else
                                            {
                                                file.Write(", ");
                                            }

                                            file.Write(byteStrChars);
                                            currentPos = 0;
                                            memberArray[0] = false; memberArray[1] = false; memberArray[2] = false; memberArray[3] = false;
                                            memberArray[4] = false; memberArray[5] = false; memberArray[6] = false; memberArray[7] = false;
                                        }
                                    }
                                    string s = new string(pxArray);
                                    file.Write(" //  {0}", s);
                                    file.Write("\n  ");
                                }
                            }

                            file.Write("\n    };\n");

                            file.Write("\n\n");
                            file.Write("  const seVELRENIA_GFX_FontStruct {0} = ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                            file.Write("{\n    ");
                            // Only the format tag differs from the 1-bit struct; the remaining
                            // fields are built the same way.
                            file.Write("seVELRENIA_BITMAP_2BIT,\n    ");
                            file.Write("{0},\n    ", bitmaps[0].Height.ToString("X").PadLeft(5, '0').Insert(1, "x")); //height
                            file.Write("{0},\n    ", bitmaps.Count.ToString("X").PadLeft(9, '0').Insert(1, "x")); //number of chars
                            file.Write("{0},\n    ", firstChar.ToString("X").PadLeft(9, '0').Insert(1, "x"));//fist unicode char
                            file.Write("(seVELRENIA_GFX_FontChar *) {0}_charstbl,\n    ", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName)); //Offset for charstruct
                            file.Write("(uint8_t *) {0}_pxdata,", Path.GetFileNameWithoutExtension(saveFileDialog1.FileName)); //Offset for pxdata
                            file.Write("\n    };\n");

                            file.Write("\n/* End of file */\n");
                        }
                    }
                }
                finally
                {
                    if (fs != null)
                        fs.Dispose();
                }
            }
            finally
            {
                foreach (Bitmap b in bitmaps)
                {
                    b.Dispose();
                }
            }
        }

        /// <summary>
        /// Turns eight bit flags into "0xHH" text: flags 7 to 4 form the high nibble and flags 3 to
        /// 0 the low one. With flags 0 and 7 set, d1 = 8 and d2 = 1, written as "0x81".
        /// </summary>
        private void FormatSharpBW(bool[] inBuf, char[] outArray)
        {
            byte d1 = 0, d2 = 0;
            if (inBuf[7]) d1 |= 1 << 3;
            if (inBuf[6]) d1 |= 1 << 2;
            if (inBuf[5]) d1 |= 1 << 1;
            if (inBuf[4]) d1 |= 1 << 0;

            if (inBuf[3]) d2 |= 1 << 3;
            if (inBuf[2]) d2 |= 1 << 2;
            if (inBuf[1]) d2 |= 1 << 1;
            if (inBuf[0]) d2 |= 1 << 0;

            // Digits 0 to 9 map to '0' + d, and 10 to 15 map to 0x37 + d. So 10 becomes 0x41, 'A',
            // giving upper-case hex.
            if (d2 > 0x09) d2 = (byte)(0x37 + d2);
            else d2 = (byte)(0x30 + d2);
            if (d1 > 0x09) d1 = (byte)(0x37 + d1);
            else d1 = (byte)(0x30 + d1);

            outArray[0] = '0';
            outArray[1] = 'x';
            outArray[2] = (char)(d1);
            outArray[3] = (char)(d2);
        }

        /// <summary>
        /// Draws one character in white on a transparent bitmap sized by MeasureString, then trims
        /// or pads its columns with CutEdges. The caller owns and disposes the returned bitmap.
        /// </summary>
        private Bitmap RenderCharacter(char character)
        {
            string s = character.ToString();
            // Measuring uses the shared 1x1 surface. The result includes GDI+ padding, which
            // CutEdges later removes from the sides.
            SizeF size = globalGraphics.MeasureString(s, globalFont);
            int width = (int)Math.Ceiling(size.Width);
            // this is a bit of a hack. Italic chars may go way over the
            // bounds of the measured string, so over allocate the resultant
            // character to some extra size. We will crop it later.
            if (checkBoxItalic.Checked)
            {
                width *= 2;
            }

            // Height is kept as measured, and CutEdges never changes it.
            int height = (int)Math.Ceiling(size.Height);

            Bitmap b = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(b))
            {
                // Anti-aliasing gives partial alpha at glyph edges, which the 2-bit formats keep.
                // The single-bit hint gives pixels that are fully on or fully off.
                g.TextRenderingHint = chckBoxAntialiased.Checked ? TextRenderingHint.AntiAliasGridFit : TextRenderingHint.SingleBitPerPixelGridFit;

                // Clearing to transparent makes alpha zero outside the ink, which ColumnIsEmpty
                // and the exporters rely on.
                g.Clear(Color.Transparent);
                using (Brush brush = new SolidBrush(Color.White))
                {
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Near;
                        g.DrawString(s, globalFont, brush, 0, 0, format);
                    }
                }
            }

            // Reads the shared monospace fields, so the result depends on the state
            // btnExport_Click set before this call.
            return CutEdges(b, isFixedWidthVar, widthMonospaceVar);
        }

        /// <summary>
        /// Trims blank columns only, so the height never changes.
        /// </summary>
        private static Bitmap CutEdges(Bitmap bitmapInput, bool monospace, int monoWidth)
        {

            // Scans inward from both sides for the first and last columns that contain any
            // non-zero alpha.
            int firstColumn = 0;
            int lastColumn = bitmapInput.Width - 1;

            while (firstColumn < lastColumn && ColumnIsEmpty(bitmapInput, firstColumn))
                firstColumn++;
            while (lastColumn > firstColumn && ColumnIsEmpty(bitmapInput, lastColumn))
                lastColumn--;

            // An empty bitmap, or one whose ink lies in a single column, ends with firstColumn ==
            // lastColumn. Outside monospace mode it is returned untrimmed, so a space keeps its
            // measured width.
            if (firstColumn == lastColumn && !monospace)
            {
                return bitmapInput;
            }

            // reduce the right and left by one, but ensure we don't cause the
            // width to exceed boundaries
            firstColumn = Math.Max(firstColumn - 1, 0);
            // Keeps one blank column on each side. Ink in columns 3 to 7 of a 12-wide bitmap
            // becomes columns 2 to 8, a width of 7, and the Max/Min bounds keep this inside the
            // bitmap.
            lastColumn = Math.Min(lastColumn + 1, bitmapInput.Width - 1);

            int newWidth;
            if (monospace)
            {
                // In monospace mode the width is always monoWidth, taken from firstColumn. Columns
                // beyond the input's right edge stay as the new bitmap's transparent pixels, and
                // glyphs wider than monoWidth are cut on the right.
                newWidth = monoWidth;
            }
            else
            {
                newWidth = lastColumn - firstColumn + 1;
            }

            // The new bitmap has the same height and pixel format as the input.
            Bitmap output = new Bitmap(newWidth, bitmapInput.Height, bitmapInput.PixelFormat);
            using (Graphics g = Graphics.FromImage(output))
            {
                // SourceCopy copies alpha exactly instead of blending it onto the new bitmap, so
                // the 1-bit and 2-bit thresholds see the rendered values.
                g.CompositingMode = CompositingMode.SourceCopy;
                // Copies the source rectangle starting at firstColumn to the left edge of the new
                // bitmap.
                g.DrawImage(bitmapInput, 0, 0,
                               new Rectangle(firstColumn, 0, newWidth, bitmapInput.Height),
                               GraphicsUnit.Pixel);
            }

            // The input is disposed once copied, so callers must use only the returned bitmap. On
            // the early return above, the input itself is returned.
            bitmapInput.Dispose();
            return output;
        }

        /// <summary>
        /// A column is empty only if every pixel has alpha 0. Any faint anti-aliased pixel counts
        /// as ink.
        /// </summary>
        private static bool ColumnIsEmpty(Bitmap input, int x)
        {
            for (int y = 0; y < input.Height; y++)
            {
                if (input.GetPixel(x, y).A != 0) return false;
            }
            return true;
        }

        /// <summary>
        /// Measures each test character with the current font and compares it with the width of
        /// "I". Any difference gives false.
        /// </summary>
        private bool IsFixedWidth()
        {
            char[] testCharacters = new char[] { 'i', 'a', 'Z', '%', '#', 'a', 'B', 'l', 'm', ',', '.' };
            float width = globalGraphics.MeasureString("I", globalFont).Width;
            bool result = true;
            foreach (char c in testCharacters)
                if (globalGraphics.MeasureString(c.ToString(), globalFont).Width != width)
                    result = false;
            return result;
        }


        #region Settings Change Handling


        /// <summary>
        /// Reads every control into globalFont, firstChar and numChars and refreshes the sample
        /// label. Any failure is shown in a message box and leaves settingsValid false.
        /// </summary>
        private void SettingsChaged()
        {
            try
            {
                settingsValid = false;

                float fontSize;
                // Parsing uses the current culture. An empty, non-numeric, zero or negative size
                // raises an error.
                if (!float.TryParse(cmbBoxFontSize.Text, out fontSize) || fontSize <= 0)
                {
                    throw new ArgumentException("Not valid font size: " + cmbBoxFontSize.Text);
                }


                FontStyle fontStyle;
                // Bold and italic combine as flags, and with neither checked the style is Regular.
                if (checkBoxBold.Checked && checkBoxItalic.Checked)
                {
                    fontStyle = FontStyle.Bold | FontStyle.Italic;
                }
                else if (checkBoxBold.Checked)
                {
                    fontStyle = FontStyle.Bold;
                }
                else if (checkBoxItalic.Checked)
                {
                    fontStyle = FontStyle.Italic;
                }
                else
                {
                    fontStyle = FontStyle.Regular;
                }

                Font selectedFont = new Font(cmbBxFontName.Text, fontSize, fontStyle);

                // The previous font is disposed only after the new one is built, so a failing
                // constructor keeps the old font.
                if (globalFont != null)
                    globalFont.Dispose();
                globalFont = selectedFont;

                // The sample label shares the same Font instance as globalFont.
                lblTextSample.Font = selectedFont;

                // InputRangeToInt returns -1 on bad input, which the range check below rejects.
                firstChar = InputRangeToInt(txtBoxFirstChar.Text);
                numChars = InputRangeToInt(txtBoxNumChars.Text);

                // Requires a start of at least 0 and below 0xFFFF, at least one character, and a
                // last code (start + count - 1) no higher than 0xFFFE. For example, start 0xFFF0
                // with 16 characters sums to 0x10000 and fails. Keeping the last code below 0xFFFF
                // lets the char loops here and in the exporters end instead of wrapping.
                if (!(firstChar >= 0 && firstChar + numChars < 0x10000 && numChars > 0) || !(firstChar < 0xFFFF))
                {
                    throw new ArgumentException("Invalid character range: " + Convert.ToString(firstChar) + " - " + Convert.ToString(firstChar - 1 + numChars));
                }

                // Each assignment below fires TextChanged. After the first character mGrowing is
                // true, so resizeLabel skips the rest until the final append.
                lblTextSample.Text = null;
                for (char c = (char)firstChar; c <= (firstChar - 1 + numChars); c++)
                {
                    // A single '&' in a Label marks a mnemonic and is hidden, so it is doubled to
                    // show literally.
                    if (c == '&')
                    {
                        lblTextSample.Text += "&&";
                    }
                    else
                    {
                        lblTextSample.Text += c.ToString();
                    }
                    lblTextSample.Text += " ";
                    mGrowing = true;
                }
                // Cleared before the last append, so that one change triggers a single resize for
                // the whole text.
                mGrowing = false;
                lblTextSample.Text += " ";


                // Reached only when both the font and the range are valid.
                settingsValid = true;
            }
            catch (Exception e)
            {
                // The exception message is shown under the window title plus " Error", and
                // settingsValid stays false.
                MessageBox.Show(e.Message, Text + " Error");
            }
        }

        /// <summary>
        /// Parses "0x" followed by hex digits, or else a plain decimal integer: "0x0020" gives 32
        /// and "95" gives 95. Anything unparsable gives -1, including an upper-case "0X" prefix.
        /// </summary>
        private static int InputRangeToInt(string input)
        {
            int result;
            NumberStyles style;

            if (input.StartsWith("0x"))
            {
                style = NumberStyles.HexNumber;
                input = input.Substring(2);
            }
            else
            {
                style = NumberStyles.Integer;
            }

            if (!int.TryParse(input, style, null, out result)) result = -1;
            return result;
        }
        #endregion

        #region Label events
        /// <summary>
        /// Sets the label's height to fit its text when wrapped at its current width.
        /// </summary>
        private void resizeLabel()
        {
            // Re-entry guard: setting Height below raises SizeChanged, which calls this method
            // again.
            if (mGrowing) return;
            try
            {
                mGrowing = true;
                // The width is fixed and the height unbounded, so MeasureText wraps the text and
                // returns the height it needs.
                Size sz = new Size(lblTextSample.Width, Int32.MaxValue);
                sz = TextRenderer.MeasureText(lblTextSample.Text,
                                            lblTextSample.Font, sz, TextFormatFlags.WordBreak);
                lblTextSample.Height = sz.Height;
            }
            finally
            {
                // Released in finally so a failed measurement does not leave resizing switched
                // off.
                mGrowing = false;
            }
        }
        /// <summary>
        /// Text, font and size changes all re-fit the label's height.
        /// </summary>
        private void lblTextSample_TextChanged(object sender, EventArgs e)
        {
            resizeLabel();
        }
        private void lblTextSample_FontChanged(object sender, EventArgs e)
        {
            resizeLabel();
        }
        private void lblTextSample_SizeChanged(object sender, EventArgs e)
        {
            resizeLabel();
        }
        #endregion



        /// <summary>
        /// Each change to a font option rebuilds the font and the sample at once.
        /// </summary>
        private void cmbBxFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsChaged();
        }
        private void cmbBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsChaged();
        }

        private void checkBoxBold_CheckedChanged(object sender, EventArgs e)
        {
            SettingsChaged();
        }

        private void checkBoxItalic_CheckedChanged(object sender, EventArgs e)
        {
            SettingsChaged();
        }

        /// <summary>
        /// Range changes, and typed size changes, apply only on Enter or when Export re-reads the
        /// settings.
        /// </summary>
        private void txtBoxFirstChar_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SettingsChaged();
            }
        }

        private void cmbBoxFontSize_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SettingsChaged();
            }
        }

        private void txtBoxNumChars_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SettingsChaged();
            }
        }
    }
}
