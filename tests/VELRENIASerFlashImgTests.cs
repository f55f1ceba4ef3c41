/*
 * Tests the flash image form: files are added through its open dialog, listed in groups by
 * extension, and sized with each item rounded up to 16 bytes inside 1 MiB sectors. Export writes
 * the image as a .bin and a C header of addresses. Helpers build small .mdcimg and .mdcfont files
 * whose offset words the export must rebase, and they answer the Add and Export dialogs through
 * Ui.Accepting. The J-Link tests point the form at the folder where the JLink project under stubs
 * is built, by typing a path, through the search dialog or through a current-user registry key.
 * They then compare the flash.bin that program writes with the exported image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using FlashImg = VELRENIASerFlashImg.VELRENIASerFlashImg;

namespace Tests
{
    public class VELRENIASerFlashImgTests
    {
        /// <summary>
        /// Folder of the JLink.exe built from stubs/JLink, reached four levels up from the test
        /// output folder; the tests use it as a J-Link install folder.
        /// </summary>
        static readonly string StandIn = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/JLink/bin/Debug/net48"));

        static string Write(string dir, string name, byte[] data)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>
        /// Makes a zero-filled file of the given length, for tests where only the size counts.
        /// </summary>
        static string Sized(string dir, string name, long length)
        {
            string path = Path.Combine(dir, name);
            using (FileStream fs = File.Create(path))
                fs.SetLength(length);
            return path;
        }

        /// <summary>A .mdcimg: a 12-byte header whose last word is the pixel offset, then pixels.</summary>
        static byte[] Image(int pixels)
        {
            byte[] data = new byte[12 + pixels];
            BitConverter.GetBytes((ushort)2).CopyTo(data, 0);
            BitConverter.GetBytes((ushort)3).CopyTo(data, 2);
            // Bytes 4 to 7 stay 0; the word at 8 says the pixels start at 12, and the export
            // rebases that word.
            BitConverter.GetBytes(12u).CopyTo(data, 8);
            // Each pixel byte holds the low byte of its own position, so a shifted copy shows up
            // in comparisons.
            for (int i = 12; i < data.Length; i++) data[i] = (byte)i;
            return data;
        }

        /// <summary>A 1-bit .mdcfont of two chars from 'A', 3 rows high, each 1 byte wide.</summary>
        static byte[] Font()
        {
            MemoryStream ms = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                // Header: version 0, format 0, height 3, 2 chars from 0x41, the table at 20 and
                // the pixels at 36 = 20 + 2 × 8.
                w.Write((byte)0); w.Write((byte)0); w.Write((ushort)3); w.Write(2u); w.Write(0x41u); w.Write(20u); w.Write(36u);
                // Char table: widths 5 and 6 with pixel offsets 0 and 3, since each char is 3 rows
                // of 1 byte.
                w.Write((ushort)5); w.Write((ushort)0); w.Write(0u);
                w.Write((ushort)6); w.Write((ushort)0); w.Write(3u);
                // Six pixel bytes make the file 42 bytes long.
                w.Write(new byte[] { 1, 2, 3, 4, 5, 6 });
            }
            return ms.ToArray();
        }

        static void Add(FlashImg form, params string[] files)
        {
            // Quoted names joined by spaces, the form a multi-select open dialog uses for several
            // files.
            Ui.Get<OpenFileDialog>(form, "openFileDialog1").FileName = string.Join(" ", files.Select(f => "\"" + f + "\""));
            // The open dialog titled Add must be the only box accepted.
            Assert.Equal(new[] { "Add" }, Ui.Accepting(form, () => Ui.Call(form, "btnAdd_Click", null, EventArgs.Empty)));
        }

        static void Export(FlashImg form, string name)
        {
            Ui.Get<SaveFileDialog>(form, "saveFileDialog1").FileName = name;
            Assert.Equal(new[] { "Export" }, Ui.Accepting(form, () => Ui.Call(form, "btnExport_Click", null, EventArgs.Empty)));
        }

        static string[] Group(FlashImg form, int index)
        {
            // Group 0 is Fonts, 1 Images and 2 Wrong type; each item shows its file name without
            // extension.
            return Ui.Get<ListView>(form, "listView1").Groups[index].Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>Ticks "Export and Flash"; Mono's CheckBox raises no CheckStateChanged for a tick made in code.</summary>
        static void Tick(FlashImg form)
        {
            Ui.Get<CheckBox>(form, "checkBox1").Checked = true;
            Ui.Call(form, "checkBox1_CheckStateChanged", null, EventArgs.Empty);
        }

        static void Press(FlashImg form, string path)
        {
            Ui.Get<TextBox>(form, "tbPath").Text = path;
            // '\r' is the Enter char, which makes the form check the typed J-Link folder.
            Ui.Call(form, "tbPath_KeyPress", null, new KeyPressEventArgs('\r'));
        }

        [Fact]
        public void StartShowsTheEmptyList()
        {
            using (FlashImg form = new FlashImg())
            {
                Assert.Equal("Add", Ui.Get<Button>(form, "btnAdd").Text);
                Assert.Equal("Remove", Ui.Get<Button>(form, "btnRemove").Text);
                Assert.Equal("Export", Ui.Get<Button>(form, "btnExport").Text);
                Assert.Equal("Export and Flash", Ui.Get<CheckBox>(form, "checkBox1").Text);
                Assert.False(Ui.Get<TextBox>(form, "tbPath").Enabled);
                ListView list = Ui.Get<ListView>(form, "listView1");
                Assert.Empty(list.Items);
                Assert.Equal(new[] { "Fonts", "Images", "Wrong type" }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                // The total size label shows 8 hex digits.
                Assert.Equal("0x00000000", Ui.Get<Label>(form, "lblOutputSize").Text);
            }
        }

        [Fact]
        public void AddSortsByExtensionAndTotalsTheSizes()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                // One file for each group: .mdcfont, .mdcimg and an unknown .txt, which still
                // counts toward the total.
                Add(form, Sized(dir, "a.mdcfont", 20), Sized(dir, "b.mdcimg", 0x11), Sized(dir, "c.txt", 5));
                Assert.Equal(new[] { "a" }, Group(form, 0));
                Assert.Equal(new[] { "b" }, Group(form, 1));
                Assert.Equal(new[] { "c" }, Group(form, 2));
                // Sub item 2 is the file size in 6 hex digits.
                Assert.Equal("0x000011", Ui.Get<ListView>(form, "listView1").Groups[1].Items[0].SubItems[2].Text);
                // 20 rounds to 0x20, then 0x31 to 0x40, then 0x45 to 0x50.
                Assert.Equal("0x00000050", Ui.Get<Label>(form, "lblOutputSize").Text);
            }
        }

        [Fact]
        public void AddSkipsFilesOf1MiBOrMoreAndFilesAlreadyListed()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                string twice = Sized(dir, "twice.mdcimg", 16);
                // 0x100000 (1 MiB) is refused and 0xFFFFF, just below it, is kept; twice stays
                // listed once after the second Add.
                Add(form, Sized(dir, "big.mdcimg", 0x100000), Sized(dir, "edge.mdcimg", 0xFFFFF), twice);
                Add(form, twice);
                Assert.Equal(new[] { "edge", "twice" }, Group(form, 1));
            }
        }

        [Fact]
        public void RemoveButtonAndDeleteKeyRemoveTheSelection()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                Add(form, Sized(dir, "a.mdcimg", 0x100), Sized(dir, "b.mdcimg", 0x200), Sized(dir, "c.mdcimg", 0x400));
                form.Show();
                ListView list = Ui.Get<ListView>(form, "listView1");
                list.Items[0].Selected = true;
                Ui.Call(form, "btnRemove_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "b", "c" }, Group(form, 1));
                // b and c are already multiples of 16: 0x200 + 0x400 = 0x600.
                Assert.Equal("0x00000600", Ui.Get<Label>(form, "lblOutputSize").Text);
                // After the removal Items[1] is c, which the Delete key takes out.
                list.Items[1].Selected = true;
                Ui.Call(form, "listView1_KeyDown", null, new KeyEventArgs(Keys.Delete));
                Assert.Equal(new[] { "b" }, Group(form, 1));
                Assert.Equal("0x00000200", Ui.Get<Label>(form, "lblOutputSize").Text);
            }
        }

        [Fact]
        public void SizeStartsANewSectorWhenAnItemReachesTheBoundary()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                // b would reach the end of a's sector, so it starts the next one; c joins b and is
                // rounded up to 0x20.
                Add(form, Sized(dir, "a.mdcimg", 0x80000), Sized(dir, "b.mdcimg", 0x80000), Sized(dir, "c.mdcimg", 0x11));
                // Sectors are 0x100000 long: a covers 0 to 0x80000, b moves to 0x100000 and ends
                // at 0x180000, and c adds 0x20.
                Assert.Equal("0x00180020", Ui.Get<Label>(form, "lblOutputSize").Text);
            }
        }

        [Fact]
        public void PastSixteenMiBTheSizeTurnsRedAndExportWritesNothing()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                // Each item takes a sector of its own: 16 of them stay within 16 MiB, 17 do not.
                Add(form, Enumerable.Range(10, 16).Select(i => Sized(dir, i + ".mdcimg", 0xFFFF0)).ToArray());
                Label size = Ui.Get<Label>(form, "lblOutputSize");
                // With one sector each, the 16th item starts at 0xF00000 and ends at 0xF00000 +
                // 0xFFFF0 = 0xFFFFF0.
                Assert.Equal("0x00FFFFF0", size.Text);
                Assert.Equal(Color.Black, size.ForeColor);
                Add(form, Sized(dir, "99.mdcimg", 0xFFFF0));
                // The 17th item starts at 0x1000000, past 16 MiB, and the label turns dark red.
                Assert.Equal("0x010FFFF0", size.Text);
                Assert.Equal(Color.DarkRed, size.ForeColor);
                // The save dialog is still answered, but neither file is written.
                Export(form, Path.Combine(dir, "image"));
                Assert.False(File.Exists(Path.Combine(dir, "image.bin")));
                Assert.False(File.Exists(Path.Combine(dir, "image.h")));
            }
        }

        [Fact]
        public void ExportWritesTheHeaderAndTheRebasedImage()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                byte[] font = Font(), image = Image(5);
                string fontFile = Write(dir, "fnt.mdcfont", font), imageFile = Write(dir, "img.mdcimg", image);
                Add(form, fontFile, imageFile);
                // Export only reads the files, so it works while another program has them open.
                using (File.OpenRead(fontFile))
                using (File.OpenRead(imageFile))
                    Export(form, Path.Combine(dir, "flash"));

                // Each item gets RMADRH, the start of its sector, and ADDR, 0x40000 plus its
                // offset in that sector: 0 for the font and 0x30 for the image. The inner
                // addresses are ADDR plus the file's own offset words (0x14 and 0x24 for the font,
                // 0xC for the image). Replace evens out the line endings.
                Assert.Equal(
                    "/* VELRENIASerFlashImg.exe C header generated file ( flash.h ) */\n\n\n" +
                    "  /* Fonts */\n" +
                    "#define fnt_RMADRH   0x00000000 \n#define fnt_ADDR     0x00040000 \n" +
                    "#define fnt_CHARSTBL_ADDR  0x00040014 \n#define fnt_PXDATA_ADDR   0x00040024 \n\n" +
                    "\n  /* Images */\n" +
                    "#define img_RMADRH   0x00000000 \n#define img_ADDR     0x00040030 \n#define img_PXDATA_ADDR   0x0004003C \n" +
                    "\n  /* End of file */\n",
                    File.ReadAllText(Path.Combine(dir, "flash.h")).Replace(Environment.NewLine, "\n"));

                byte[] bin = File.ReadAllBytes(Path.Combine(dir, "flash.bin"));
                // The font's 42 bytes are padded to 48; the image follows at 0x30, padded to 0x20.
                Assert.Equal(0x50, bin.Length);
                // Bytes 0 to 11, everything before the table offset word, are copied unchanged.
                Assert.Equal(font.Take(12), bin.Take(12));
                // Both offset words are rebased: 20 becomes 0x40000 + 0x14 and 36 becomes 0x40024.
                Assert.Equal(new uint[] { 0x40014, 0x40024 }, new[] { BitConverter.ToUInt32(bin, 12), BitConverter.ToUInt32(bin, 16) });
                // The char table keeps its offsets relative to the pixel data, so every byte from
                // 20 on is copied unchanged.
                Assert.Equal(font.Skip(20), bin.Skip(20).Take(font.Length - 20));
                // Bytes 42 to 47 pad the font to 48 with 0xFF.
                Assert.All(bin.Skip(font.Length).Take(48 - font.Length), b => Assert.Equal(0xFF, b));
                Assert.Equal(image.Take(8), bin.Skip(0x30).Take(8));
                // The image's offset word at 0x30 + 8 is rebased from 12 to 0x4003C.
                Assert.Equal(0x4003Cu, BitConverter.ToUInt32(bin, 0x38));
                Assert.Equal(image.Skip(12), bin.Skip(0x3C).Take(5));
                // The 17 image bytes end at 0x41, and the rest up to 0x50 is 0xFF padding.
                Assert.All(bin.Skip(0x41), b => Assert.Equal(0xFF, b));
            }
        }

        [Fact]
        public void ExportStartsANewSectorPaddedWithFF()
        {
            string dir = Ui.NewFolder();
            using (FlashImg form = new FlashImg())
            {
                // b would reach the end of a's sector, so it starts the next one.
                Add(form, Write(dir, "a.mdcimg", Image(0x80000 - 12)), Write(dir, "b.mdcimg", Image(0x80000 - 12)));
                Export(form, Path.Combine(dir, "flash"));
                string h = File.ReadAllText(Path.Combine(dir, "flash.h"));
                Assert.Contains("#define a_RMADRH   0x00000000 \n#define a_ADDR     0x00040000 \n#define a_PXDATA_ADDR   0x0004000C", h);
                // b starts its own sector: RMADRH 0x100000, with ADDR back at 0x40000.
                Assert.Contains("#define b_RMADRH   0x00100000 \n#define b_ADDR     0x00040000 \n#define b_PXDATA_ADDR   0x0004000C", h);
                byte[] bin = File.ReadAllBytes(Path.Combine(dir, "flash.bin"));
                // 0x100000 for the first sector plus b's 0x80000.
                Assert.Equal(0x180000, bin.Length);
                // The unused half of a's sector is filled with 0xFF.
                Assert.All(bin.Skip(0x80000).Take(0x80000), b => Assert.Equal(0xFF, b));
                // b's offset word, at 0x100000 + 8, is rebased from 12 to 0x4000C.
                Assert.Equal(0x4000Cu, BitConverter.ToUInt32(bin, 0x100008));
            }
        }

        [Fact]
        public void AnElraZoFontGoesThroughExportWithItsBodyUnchanged()
        {
            string dir = Ui.NewFolder();
            string fontFile;
            using (ElraZo.Form1 elrazo = new ElraZo.Form1())
                fontFile = ElraZoTests.Export(elrazo, "2-Bit Bitmap", 2);
            byte[] font = File.ReadAllBytes(fontFile);
            using (FlashImg form = new FlashImg())
            {
                Add(form, fontFile);
                Export(form, Path.Combine(dir, "flash"));
                byte[] bin = File.ReadAllBytes(Path.Combine(dir, "flash.bin"));
                Assert.Equal(font.Take(12), bin.Take(12));
                // As the only item, the font sits at offset 0, so both of its offset words gain
                // exactly 0x40000.
                Assert.Equal(0x40000 + BitConverter.ToUInt32(font, 12), BitConverter.ToUInt32(bin, 12));
                Assert.Equal(0x40000 + BitConverter.ToUInt32(font, 16), BitConverter.ToUInt32(bin, 16));
                Assert.Equal(font.Skip(20), bin.Skip(20).Take(font.Length - 20));
                // The image is the font rounded up to 16 bytes: a 786-byte font gives 800.
                Assert.Equal((font.Length + 15) / 16 * 16, bin.Length);
            }
        }

        [Theory]
        [InlineData("<DataBase/>", true, "error: J-Link does not have S1C31D01_N25Q128 registered ")]
        [InlineData("<Device Name=\"S1C31D01_N25Q128\"/>", false, "error: missing: ")]
        [InlineData(null, false, "error: Invalid path, J-Link Commander not found")]
        public void TheJLinkFolderCheckRefusesAnIncompleteFolder(string devices, bool flm, string status)
        {
            string dir = Ui.NewFolder();
            if (devices != null) File.WriteAllText(Path.Combine(dir, "JLinkDevices.xml"), devices);
            if (flm)
            {
                Directory.CreateDirectory(Path.Combine(dir, "Devices", "Mivolix"));
                File.WriteAllBytes(Path.Combine(dir, "Devices", "Mivolix", "S1C31D01_N25Q128.FLM"), new byte[0]);
            }
            using (FlashImg form = new FlashImg())
            {
                // Ticking enables the J-Link part; the JLink.exe folder is accepted first, so the
                // test can see a refused folder clear it.
                Tick(form);
                Press(form, StandIn);
                Assert.Equal(StandIn, Ui.Get<string>(form, "JLINKPATH"));
                Press(form, dir);
                Assert.StartsWith(status, Ui.Get<Label>(form, "lblStatus").Text);
                // A refused folder clears the J-Link path that was accepted before.
                Assert.Null(Ui.Get<string>(form, "JLINKPATH"));
            }
        }

        [Fact]
        public void ExportAndFlashRunsJLinkOnTheImage()
        {
            string dir = Ui.NewFolder();
            // The flash that JLink.exe writes beside itself; deleting it keeps a file left from an
            // earlier run from passing.
            string flash = Path.Combine(StandIn, "flash.bin");
            string work = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MIVOLIX", "VELRENIASerFlashImg");
            File.Delete(flash);
            // A current-user registry key whose InstallPath points at StandIn; finally removes it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\SEGGER\J-Link\vtest"))
                key.SetValue("InstallPath", StandIn);
            try
            {
                using (FlashImg form = new FlashImg())
                {
                    Tick(form);
                    // With the key in place, ticking alone sets a J-Link path and leaves the
                    // status empty.
                    Label status = Ui.Get<Label>(form, "lblStatus");
                    Assert.Equal("", status.Text);
                    Assert.NotNull(Ui.Get<string>(form, "JLINKPATH"));

                    Ui.Get<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = StandIn;
                    // The search dialog, preset to StandIn and accepted, sets the J-Link path to
                    // it.
                    Ui.Accepting(form, () => Ui.Call(form, "btnSearch_Click", null, EventArgs.Empty));
                    Assert.Equal(StandIn, Ui.Get<string>(form, "JLINKPATH"));

                    Add(form, Write(dir, "fnt.mdcfont", Font()), Write(dir, "img.mdcimg", Image(5)));
                    Export(form, Path.Combine(dir, "flash"));
                    // JLink.exe pads with 0xFF up to the load address, so an exact match means the
                    // image was loaded at 0 into an empty flash.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "flash.bin")), File.ReadAllBytes(flash));
                    Assert.Equal("Done", status.Text);
                    // The work folder under common application data does not exist once flashing
                    // is done.
                    Assert.False(Directory.Exists(work));
                }
            }
            finally
            {
                // Removes the test key even when an assert fails.
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\SEGGER\J-Link\vtest");
            }
        }
    }
}
