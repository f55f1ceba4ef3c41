/*
 * Packs user-chosen font and image files into one flat .bin image plus a C header of #define
 * addresses, and can then flash the image through an external command-line tool. The list view is
 * the only store of added files: column 1 holds the full path and column 2 the size as hex text,
 * which both the size estimate and the export parse back with InputRangeToInt. Export runs only
 * while sizeLabelUpdate has left the total-size label black. reg_reqest or jLinkPath_check sets
 * JLINKPATH, and flashing happens only when the checkbox is ticked and that field is non-null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace VELRENIASerFlashImg
{
    public partial class VELRENIASerFlashImg : Form
    {
        /// <summary>
        /// Streams for the generated .h and .bin, opened in btnExport_Click and disposed in its
        /// finally block.
        /// </summary>
        FileStream fsHfile = null;
        FileStream fsBINfile = null;
        /// <summary>
        /// Streams for the tool's script and settings files, created and disposed in the flashing
        /// step of btnExport_Click.
        /// </summary>
        FileStream controlfile = null;
        FileStream settingsfile = null;

        /// <summary>
        /// Full paths of those two files, passed to the tool on its command line.
        /// </summary>
        String scriptFileFullName = null;
        String settingsFileFullName = null;
        /// <summary>
        /// Working folder holding the script and settings files; it is deleted with its contents
        /// once the tool exits.
        /// </summary>
        String completePath;

        /// <summary>
        /// Save-dialog path; ".h" and ".bin" are appended to it, and the flashing script loads the
        /// .bin from it.
        /// </summary>
        String fileName = null;
        /// <summary>
        /// Folder holding JLink.exe once it has passed validation, or null; flashing is skipped
        /// while it is null.
        /// </summary>
        String JLINKPATH = null;
      
        public VELRENIASerFlashImg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds each picked file unless its exact path is already listed or it is 1048576 bytes or
        /// larger, which keeps every file smaller than one 1 MiB output sector. The group comes
        /// from a case-sensitive extension match, so a file ending in ".MDCIMG" lands in "Wrong
        /// type".
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DialogResult result = openFileDialog1.ShowDialog();

            if (result == DialogResult.OK) // Test result.
            {
                foreach (string file in openFileDialog1.FileNames)
                {                
                    System.IO.FileInfo sizeInfo= new System.IO.FileInfo(file);
                    if (!isfileIncluded(file) && sizeInfo.Length <1048576) //1Mb in byte
                    {

                        ListViewGroup selGroup = listView1.Groups["wrongType"];
                        if (System.IO.Path.GetExtension(file) == ".mdcimg")
                        {
                            selGroup = listView1.Groups["image"];
                        }
                        else if(System.IO.Path.GetExtension(file) == ".mdcfont")
                        {
                            selGroup = listView1.Groups["font"];
                        }
                        
                        ListViewItem newItem = new ListViewItem(Path.GetFileNameWithoutExtension(file), 0, selGroup);
                        newItem.SubItems.Add(file);
                        // Size is shown as 0x plus at least six hex digits, e.g. 4660 bytes
                        // becomes "0x001234"; InputRangeToInt later parses this text back.
                        newItem.SubItems.Add(sizeInfo.Length.ToString("X").PadLeft(6, '0').Insert(0, "0x"));
                        listView1.Items.Add(newItem);

                    }

                }
                // The total is recomputed once, after the whole batch has been added.
                sizeLabelUpdate();
            }

        }

        /// <summary>
        /// Linear scan that compares the full paths in column 1 using exact, case-sensitive string
        /// equality.
        /// </summary>
        private bool isfileIncluded(string file)
        {
            foreach (ListViewItem lvi in listView1.Items)
            {             
                if(lvi.SubItems[1].Text==file) return true;                
            }
            return false;
        }

        /// <summary>
        /// Removes the selected items and refreshes the size total; listView1_KeyDown does the same
        /// on the Delete key.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in listView1.SelectedItems)
            {
                lvi.Remove();
            }
            sizeLabelUpdate();
        }

        /// <summary>
        /// Writes the .h and .bin, then optionally flashes. Output is split into 1 MiB sectors:
        /// sectorSize counts bytes used in the current sector, base_offset is that sector's start
        /// in the .bin, and imgNfntAddress is the address reported for the current entry, which
        /// restarts at 0x40000 in each sector. Fonts are written before images, and items in the
        /// Wrong type group are not written.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // With an empty list nothing happens and the status text is left untouched.
            if(listView1.Items.Count==0) return;            
            
            lblStatus.ForeColor = Color.DarkGreen;
            lblStatus.Text = "Converting";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // A dark red size label means the estimate exceeded 16 MiB, so nothing is written.
                if (System.IO.Path.GetFileName(saveFileDialog1.FileName)!=null && lblOutputSize.ForeColor == Color.Black)
                {
                    try
                    {
                        fileName = saveFileDialog1.FileName;
                        // FileMode.Create truncates any existing file of the same name.
                        fsHfile = new FileStream(fileName + ".h", FileMode.Create);
                        fsBINfile = new FileStream(fileName + ".bin", FileMode.Create);
                        using (BinaryWriter binWriter = new BinaryWriter(fsBINfile))
                        {
                            using (StreamWriter hWriter = new StreamWriter(fsHfile))
                            {
                                hWriter.WriteLine("/* VELRENIASerFlashImg.exe C header generated file ( {0} ) */\n\n", System.IO.Path.GetFileName(saveFileDialog1.FileName) + ".h");
                                UInt32 imgNfntAddress = 0x40000;
                                UInt32 sectorSize = 0;
                                UInt32 fileLlength = 0;
                                UInt32 charTableAddr = 0;
                                UInt32 numberOfChars = 0;
                                UInt32 charsTblAddr;
                                UInt16 imgNfntCode;
                                byte imgFntBankAddress;
                                UInt32 base_offset = 0;
                                // bookmark is the .bin position where the current entry started;
                                // each copy loop stops once the entry has produced exactly its
                                // file length in bytes.
                                long bookmark = binWriter.BaseStream.Position;

                                hWriter.Write("  /* Fonts */\n");

                                // Groups[0] is the font group because the designer adds the groups
                                // in font, image, wrong-type order. Listed files that no longer
                                // exist are skipped silently.
                                foreach (ListViewItem f in listView1.Groups[0].Items)//fonts
                                {
                                    if (System.IO.File.Exists(f.SubItems[1].Text))
                                    {
                                        using (BinaryReader VELRENIAFontFile = new BinaryReader(File.Open(f.SubItems[1].Text, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                                        {
                                            // The length comes from the size text stored when the
                                            // file was added, not from the file as it is on disk
                                            // now.
                                            fileLlength = (UInt32)InputRangeToInt(f.SubItems[2].Text);

                                            // When the entry would reach or cross the sector end,
                                            // the rest of the sector is filled with 0xFF and a new
                                            // sector begins. Example: sectorSize 0xF0000 and a
                                            // 0x20000 file give 0x110000 >= 0x100000, so 0x10000
                                            // pad bytes are written and the file starts at
                                            // base_offset + 0x100000 with address 0x40000.
                                            if (sectorSize + fileLlength >= 0x100000 || imgNfntAddress >= 0x140000)
                                            {
                                                while (!(sectorSize == 0x100000))
                                                {
                                                    sectorSize += 0x01;
                                                    binWriter.Write((byte)0xFF);
                                                }
                                                bookmark = binWriter.BaseStream.Position;
                                                base_offset = base_offset + 0x100000;
                                                imgNfntAddress = 0x40000;
                                                sectorSize = 0;
                                            }
                                            //fonts
                                            // font style                                            
                                            imgFntBankAddress = VELRENIAFontFile.ReadByte();
                                            binWriter.Write(imgFntBankAddress);

                                            imgFntBankAddress = VELRENIAFontFile.ReadByte();
                                            binWriter.Write(imgFntBankAddress);

                                            // code
                                            imgNfntCode = VELRENIAFontFile.ReadUInt16();
                                            // BinaryReader and BinaryWriter both use little-endian
                                            // order, so every copied field keeps its byte layout.
                                            binWriter.Write(imgNfntCode);

                                            // number of characters
                                            numberOfChars = VELRENIAFontFile.ReadUInt32();
                                            // The character count also drives the table loop
                                            // below.
                                            binWriter.Write(numberOfChars);

                                            charTableAddr = VELRENIAFontFile.ReadUInt32();
                                            binWriter.Write(charTableAddr);

                                            //character table addres: set to new address
                                            charTableAddr = VELRENIAFontFile.ReadUInt32() + imgNfntAddress;
                                            // Relocation adds the entry address to the stored
                                            // offset: offset 0x14 in a file placed at 0x40130
                                            // becomes 0x40144.
                                            binWriter.Write(charTableAddr);

                                            //keep the character table address, for .h output
                                            charsTblAddr = charTableAddr;

                                            //pixel data address: set to new address
                                            charTableAddr = VELRENIAFontFile.ReadUInt32() + imgNfntAddress;
                                            binWriter.Write(charTableAddr); 
                                         
                                            // RMADRH is the sector base in the .bin and ADDR is
                                            // the entry address, followed by the two relocated
                                            // offsets; each value is written as 0x plus at least
                                            // eight hex digits.
                                            hWriter.Write("#define {0}_RMADRH   {1} \n", f.Text, base_offset.ToString("X").PadLeft(8, '0').Insert(0, "0x"));
                                            hWriter.Write("#define {0}_ADDR     {1} \n", f.Text, imgNfntAddress.ToString("X").PadLeft(8, '0').Insert(0, "0x"));
                                            hWriter.Write("#define {0}_CHARSTBL_ADDR  {1} \n", f.Text, charsTblAddr.ToString("X").PadLeft(8, '0').Insert(0, "0x"));
                                            hWriter.Write("#define {0}_PXDATA_ADDR   {1} \n\n", f.Text, charTableAddr.ToString("X").PadLeft(8, '0').Insert(0, "0x"));
                                            
                                            // The font header has 1+1+2+4+4+4+4 = 20 bytes: two
                                            // bytes, a 16-bit code, the 32-bit count, a 32-bit
                                            // value copied as is, and the two relocated offsets.
                                            sectorSize += 20; //20 byte header

                                            //Character Table Block
                                            for (UInt32 i = 0; i < numberOfChars; i++)//number of character
                                            {
                                                // Each table record is 8 bytes (two 16-bit values
                                                // and one 32-bit value) and is copied unchanged;
                                                // only the header offsets are relocated.
                                                imgNfntCode = VELRENIAFontFile.ReadUInt16();
                                                binWriter.Write(imgNfntCode);

                                                imgNfntCode = VELRENIAFontFile.ReadUInt16();
                                                binWriter.Write(imgNfntCode);

                                                charTableAddr = VELRENIAFontFile.ReadUInt32();
                                                binWriter.Write(charTableAddr);
                                                sectorSize+=8;
                                            }

                                            // Copies the rest of the file byte by byte until this
                                            // entry has produced fileLlength bytes since bookmark,
                                            // so header, table and copied bytes together equal the
                                            // file size.
                                            while (!(binWriter.BaseStream.Position == fileLlength + bookmark))
                                            {
                                                binWriter.Write(VELRENIAFontFile.ReadByte());
                                                sectorSize += 0x01;
                                            }



                                            // Pads with 0xFF to a 16-byte boundary; sectorSize is
                                            // 16-aligned when an entry starts, so the next entry
                                            // starts aligned. imgNfntAddress takes the pad here
                                            // and the file length below, so a 0x123-byte file at
                                            // 0x40000 moves the next address to 0x40130.
                                            while (sectorSize % 16 != 0)
                                            {
                                                sectorSize += 0x01;
                                                imgNfntAddress += 0x01;
                                                binWriter.Write((byte)0xFF);

                                            }

                                            // The next entry starts at this position.
                                            bookmark = binWriter.BaseStream.Position;
                                            imgNfntAddress += fileLlength;
                                        }
                                    }
                                }
                                hWriter.Write("\n  /* Images */\n");

                                // Groups[1] is the image group; images continue in the same
                                // running sector after the last font.
                                foreach (ListViewItem i in listView1.Groups[1].Items)//images
                                {
                                    if (System.IO.File.Exists(i.SubItems[1].Text))
                                    {
                                        using (BinaryReader VELRENIAImageFile = new BinaryReader(File.Open(i.SubItems[1].Text, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                                        {
                                            fileLlength = (UInt32)InputRangeToInt(i.SubItems[2].Text);

                                            // Same sector-boundary rule as for fonts.
                                            if (sectorSize + fileLlength >= 0x100000 || imgNfntAddress >= 0x140000)
                                            {
                                                while (!(sectorSize == 0x100000))
                                                {
                                                    sectorSize += 0x01;
                                                    binWriter.Write((byte)0xFF);
                                                }
                                                bookmark = binWriter.BaseStream.Position;
                                                base_offset = base_offset + 0x100000;
                                                imgNfntAddress = 0x40000;
                                                sectorSize = 0;
                                            }
                                            //images
                                            imgNfntCode = VELRENIAImageFile.ReadUInt16();
                                            // The image header has three 16-bit values and two
                                            // bytes copied as is, then one 32-bit offset relocated
                                            // by the entry address.
                                            binWriter.Write(imgNfntCode);

                                            imgNfntCode = VELRENIAImageFile.ReadUInt16();
                                            binWriter.Write(imgNfntCode);

                                            imgNfntCode = VELRENIAImageFile.ReadUInt16();
                                            binWriter.Write(imgNfntCode);

                                            imgFntBankAddress = VELRENIAImageFile.ReadByte();
                                            binWriter.Write(imgFntBankAddress);

                                            imgFntBankAddress = VELRENIAImageFile.ReadByte();
                                            binWriter.Write(imgFntBankAddress);

                                            charTableAddr = VELRENIAImageFile.ReadUInt32() + imgNfntAddress;
                                            binWriter.Write(charTableAddr);

                                            // 2+2+2+1+1+4 header bytes.
                                            sectorSize += 12;
                                            hWriter.Write("#define {0}_RMADRH   {1} \n", i.Text, base_offset.ToString("X").PadLeft(8, '0').Insert(0, "0x"));
                                            hWriter.Write("#define {0}_ADDR     {1} \n", i.Text, imgNfntAddress.ToString("X").PadLeft(8, '0').Insert(0, "0x"));
                                            // Images get no character-table define, only the pixel
                                            // data address.
                                            hWriter.Write("#define {0}_PXDATA_ADDR   {1} \n", i.Text, charTableAddr.ToString("X").PadLeft(8, '0').Insert(0, "0x"));

                                            // Copies the rest of the image until the entry reaches
                                            // its file length.
                                            while (!(binWriter.BaseStream.Position == fileLlength + bookmark))
                                            {
                                                binWriter.Write(VELRENIAImageFile.ReadByte());
                                                sectorSize += 0x01;
                                            }

                                            // Same 16-byte padding and address advance as for
                                            // fonts.
                                            while (sectorSize % 16 != 0)
                                            {
                                                sectorSize += 0x01;
                                                imgNfntAddress += 0x01;
                                                binWriter.Write((byte)0xFF);

                                            }

                                            bookmark = binWriter.BaseStream.Position;
                                            imgNfntAddress += fileLlength;
                                        }
                                    }
                                }
                                hWriter.Write("\n  /* End of file */\n");
                            }
                        }
                    }
                    finally
                    {
                        // There is no catch, so a read or write failure closes both streams here
                        // and then leaves the handler.
                        if (fsHfile != null)
                            fsHfile.Dispose();
                        if (fsBINfile != null)
                            fsBINfile.Dispose();
                    }

                    // Flashing runs only after the export has run, with the box ticked and a
                    // validated tool folder.
                    if (checkBox1.Checked && JLINKPATH!=null)
                    {
                        lblStatus.Text = "Burning";

                        try
                        {
                            String localData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                            // Working folder under the machine-wide application data directory;
                            // CreateDirectory does nothing if the folder already exists.
                            completePath = localData + "\\MIVOLIX\\VELRENIASerFlashImg";
                            System.IO.Directory.CreateDirectory(completePath);

                            scriptFileFullName = completePath + "\\S1C31D01_N25Q128.jlink";
                            controlfile = new FileStream(scriptFileFullName, FileMode.Create);
                            // Script sequence: power on, wait, the h command, load the .bin at
                            // address 0, then power off.
                            using (StreamWriter sWriter = new StreamWriter(controlfile))
                            {
                                sWriter.Write("power on\n");
                                sWriter.Write("sleep 250\n");
                                sWriter.Write("h\n");
                                sWriter.Write("loadfile \"{0}\",0\n",fileName + ".bin");
                                sWriter.Write("power off\n");

                            }

                            // Fixed settings file that is passed to the tool alongside the script.
                            settingsFileFullName = completePath+"\\S1C31D01_N25Q128.jlinksettings";
                            settingsfile = new FileStream(settingsFileFullName, FileMode.Create);
                            using (StreamWriter sWriter = new StreamWriter(settingsfile))
                            {
                                sWriter.Write("[BREAKPOINTS]                  \n");
                                sWriter.Write("ForceImpTypeAny = 0            \n");
                                sWriter.Write("ShowInfoWin = 0                \n");
                                sWriter.Write("EnableFlashBP = 0              \n");
                                sWriter.Write("BPDuringExecution = 0          \n");
                                sWriter.Write("[CFI]                          \n");
                                sWriter.Write("CFISize = 0x00                 \n");
                                sWriter.Write("CFIAddr = 0x00                 \n");
                                sWriter.Write("[CPU]                          \n");
                                sWriter.Write("MonModeVTableAddr = 0xFFFFFFFF \n");
                                sWriter.Write("MonModeDebug = 0               \n");
                                sWriter.Write("MaxNumAPs = 0                  \n");
                                sWriter.Write("LowPowerHandlingMode = 0       \n");
                                sWriter.Write("OverrideMemMap = 0             \n");
                                sWriter.Write("AllowSimulation = 1            \n");
                                sWriter.Write("ScriptFile=\"\"                \n");
                                sWriter.Write("[FLASH]                        \n");
                                sWriter.Write("CacheExcludeSize = 0x00        \n");
                                sWriter.Write("CacheExcludeAddr = 0x00        \n");
                                sWriter.Write("MinNumBytesFlashDL = 0         \n");
                                sWriter.Write("SkipProgOnCRCMatch = 0         \n");
                                sWriter.Write("VerifyDownload = 1             \n");
                                sWriter.Write("AllowCaching = 1               \n");
                                sWriter.Write("EnableFlashDL = 2              \n");
                                sWriter.Write("Override = 0                   \n");
                                sWriter.Write("Device=\"S1C31D01_N25Q128\"    \n");
                                sWriter.Write("[GENERAL]                      \n");
                                sWriter.Write("WorkRAMSize = 0x4000           \n");
                                sWriter.Write("WorkRAMAddr = 0x20000000       \n");
                                sWriter.Write("RAMUsageLimit = 0x00           \n");
                                sWriter.Write("[SWO]                          \n");
                                sWriter.Write("SWOLogFile=\"\"                \n");
                                sWriter.Write("speed = 50000                  \n");
                                sWriter.Write("[MEM]                          \n");
                                sWriter.Write("RdOverrideOrMask = 0x00        \n");
                                sWriter.Write("RdOverrideAndMask = 0xFFFFFFFF \n");
                                sWriter.Write("RdOverrideAddr = 0xFFFFFFFF    \n");
                                sWriter.Write("WrOverrideOrMask = 0x00        \n");
                                sWriter.Write("WrOverrideAndMask = 0xFFFFFFFF \n");
                                sWriter.Write("WrOverrideAddr = 0xFFFFFFFF    \n");
                            }
                        }
                        finally
                        {
                            if (controlfile != null)
                                controlfile.Dispose();

                            if (settingsfile != null)
                                settingsfile.Dispose();
                        }                        
                        
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        String commanderPath = JLINKPATH + "\\JLink.exe";
                        startInfo.FileName = commanderPath;

                        // Device, interface and speed are also given on the command line; both
                        // paths are quoted so folders with spaces still work.
                        startInfo.Arguments = "-device S1C31D01_N25Q128 -if SWD -speed 50000 -CommanderScript \"" + scriptFileFullName + "\" -SettingsFile \"" + settingsFileFullName + "\"";

                        // WaitForExit blocks the UI thread until the tool finishes; after that the
                        // working folder and both files are deleted recursively.
                        Process burningProcess = Process.Start(startInfo);
                        burningProcess.WaitForExit();
                        System.IO.Directory.Delete(completePath,true);
                                               
                          
                    }

                }
            }
            // This line is reached even when the save dialog was cancelled or the size check
            // failed.
            lblStatus.Text = "Done";
        }

        /// <summary>
        /// The Delete key behaves like the Remove button.
        /// </summary>
        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Delete == e.KeyCode)
            {
                foreach (ListViewItem lvi in listView1.SelectedItems)
                {
                    lvi.Remove();
                }
                sizeLabelUpdate();
            }
        }

        /// <summary>
        /// Estimates the .bin size with the export's sector rule. Each item, in list order, is
        /// rounded up to 16 bytes and moves to a new 1 MiB sector when it would reach the sector
        /// end; the total is the full sectors plus the last sector's fill. Example: 0xFFF00 then
        /// 0x200 gives 0x100200. An empty list gives 0x00000000 in black. This method also clears
        /// lblStatus.
        /// </summary>
        private void sizeLabelUpdate()
        {
            int totalOutSizeBytes = 0;
            // One slot per item is enough: since every size is under 1 MiB, the first item never
            // advances sec and each later item advances it at most once.
            int[] resultBytes = new int[listView1.Items.Count];
            int sec=0;
            lblStatus.Text = null;
            foreach (ListViewItem i in listView1.Items)
            {
                // Every listed item counts here, including items in the Wrong type group.
                if ((resultBytes[sec] + InputRangeToInt(i.SubItems[2].Text)) >= 0x100000)
                {
                    sec++;
                }
                resultBytes[sec] += InputRangeToInt(i.SubItems[2].Text);

                while (resultBytes[sec] % 16 != 0)
                {
                    resultBytes[sec]++;
                }

                totalOutSizeBytes = sec * 0x100000;
                totalOutSizeBytes += resultBytes[sec];
            }

            // Over 16 MiB (0x1000000) turns the label dark red, which btnExport_Click reads as the
            // signal to block export.
            if (totalOutSizeBytes > 0x1000000)
            {
                lblOutputSize.ForeColor = Color.DarkRed;
            }
            else
            {
                lblOutputSize.ForeColor = Color.Black;
            }
            lblOutputSize.Text = totalOutSizeBytes.ToString("X").PadLeft(8, '0').Insert(0, "0x");
        }
        /// <summary>
        /// Parses text with a "0x" prefix as hex and anything else as a plain integer, using the
        /// current culture; e.g. "0x001234" gives 4660. Returns -1 on failure instead of throwing.
        /// </summary>
        private static Int32 InputRangeToInt(string input)
        {
            Int32 number;
            System.Globalization.NumberStyles style;
            if (input.StartsWith("0x"))
            {
                style = System.Globalization.NumberStyles.HexNumber;
                input = input.Substring(2);
            }
            else
            {
                style = System.Globalization.NumberStyles.Integer;

            }
            if (!Int32.TryParse(input, style, null, out number))
                number = -1;

            return number;

        }
        /// <summary>
        /// Accepts a folder only if its JLinkDevices.xml mentions the device name and the device's
        /// .FLM loader file exists under its Devices folder; it then shows the path and stores it
        /// in JLINKPATH. Any other outcome leaves JLINKPATH null and puts an error in lblStatus; a
        /// missing or unreadable xml file lands in the catch.
        /// </summary>
        private void jLinkPath_check(string jLinkPath)
        {
            try
            {
                if (jLinkPath != null)
                {
                    using (StreamReader sr = new StreamReader(jLinkPath+"\\JLinkDevices.xml"))
                    {
                        String line = sr.ReadToEnd();
                        // Plain substring test over the whole file, not an XML parse.
                        if (line.Contains("S1C31D01_N25Q128"))
                        {
                            if (System.IO.File.Exists(jLinkPath+"\\Devices\\Mivolix\\S1C31D01_N25Q128.FLM"))
                            {
                                lblStatus.Text = null;                                
                            }
                            else
                            {
                                lblStatus.Text = "error: missing: " + jLinkPath + "Devices\\Mivolix\\S1C31D01_N25Q128.FLM";
                                jLinkPath = null;
                            }                                
                        }
                        else
                        {
                            lblStatus.Text = "error: J-Link does not have S1C31D01_N25Q128 registered ";
                            jLinkPath = null;
                        }
                    }
                }

                if (jLinkPath != null)
                {
                    tbPath.Text = jLinkPath;
                    JLINKPATH = jLinkPath;
                    lblStatus.Text = null;
                }
                else
                {
                    JLINKPATH = null;
                }
            }
            catch
            {
                lblStatus.Text = "error: Invalid path, J-Link Commander not found";
                JLINKPATH = null;
            }
        }
        /// <summary>
        /// Looks for the tool under the current user's registry key and checks each version
        /// subkey's InstallPath with the same two tests as jLinkPath_check. A passing subkey
        /// overwrites JLINKPATH, so the last passing one in enumeration order wins; failing subkeys
        /// do not clear it but do set an error text.
        /// </summary>
        private void reg_reqest()
        {
            try
            {
                // This marker survives only when the key has no subkeys, and it selects the
                // not-found message below.
                string jLinkPath = "not_found";
                JLINKPATH = null;
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SEGGER\J-Link"))
                {

                    // A missing key leaves key null, so this call throws, and a subkey without
                    // InstallPath throws on ToString. Both go to the catch, which clears JLINKPATH
                    // even if an earlier subkey had passed.
                    foreach (var subkeyName in key.GetSubKeyNames())//selecting last subkey
                    {
                        jLinkPath = key.OpenSubKey(subkeyName).GetValue("InstallPath").ToString();
                        if (jLinkPath != null)
                        {
                            using (StreamReader sr = new StreamReader(jLinkPath + "\\JLinkDevices.xml"))
                            {
                                String line = sr.ReadToEnd();

                                if (line.Contains("S1C31D01_N25Q128"))
                                {
                                    if (System.IO.File.Exists(jLinkPath + "\\Devices\\Mivolix\\S1C31D01_N25Q128.FLM"))
                                    {
                                        lblStatus.Text = null;
                                    }
                                    else
                                    {
                                        lblStatus.Text = "error: missing: " + jLinkPath + "Devices\\Mivolix\\S1C31D01_N25Q128.FLM";
                                        tbPath.Text = jLinkPath;
                                        jLinkPath = null;
                                    }                                    
                                }
                                else
                                {
                                    lblStatus.Text = "error: J-Link does not have S1C31D01_N25Q128 registered ";
                                    tbPath.Text = jLinkPath;
                                    jLinkPath = null;
                                }
                            }
                        }
                        if (jLinkPath != null)
                        {
                            tbPath.Text = jLinkPath;
                            JLINKPATH = jLinkPath;
                        }
                    }
                }

                // If no subkey passed, the last failure's message stays, unless no subkey was
                // found at all.
                if (JLINKPATH != null)
                {
                    lblStatus.Text = null;
                }
                else if (jLinkPath == "not_found")
                {
                    lblStatus.Text = "error: J-Link Commander not found";
                }

            }
            catch (Exception)
            {
                lblStatus.Text = "error: J-Link Commander not found";
                JLINKPATH = null;
            }

        }

        /// <summary>
        /// Ticking the box enables manual path entry and starts a registry search; unticking it
        /// clears JLINKPATH so export will not flash. The status colour turns dark red here for the
        /// error messages those searches write.
        /// </summary>
        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {

            lblStatus.ForeColor = Color.DarkRed;
            if (checkBox1.Checked)
            {
                tbPath.Enabled = true;
                btnSearch.Enabled = true;            
                reg_reqest();
            }
            else
            {
                lblStatus.Text = null;
                JLINKPATH = null;
                tbPath.Enabled = false;
                btnSearch.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the picked folder and then validates it; if the check fails, the text stays but
        /// JLINKPATH is null.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                tbPath.Text = folderBrowserDialog1.SelectedPath;
                jLinkPath_check(folderBrowserDialog1.SelectedPath);
            }
        }

        /// <summary>
        /// KeyPress is raised before the typed character reaches the box, so each check sees the
        /// text as it was before this key.
        /// </summary>
        private void tbPath_KeyPress(object sender, KeyPressEventArgs e)
        {
            jLinkPath_check(tbPath.Text);
        }
    }
}
