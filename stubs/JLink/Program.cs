/* Stand-in for SEGGER's J-Link Commander (JLink.exe), its probe and the S1C31D01 board.
 * It carries out the -CommanderScript that VELRENIASerFlashImg writes on a simulated flash:
 * the file flash.bin beside this program, erased bytes being 0xFF. */

using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace JLink
{
    static class Program
    {
        static int Main(string[] args)
        {
            string script = null;
            // Only -CommanderScript is read in this stub, while J-Link Commander also takes
            // options such as -device, -if and -speed.
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "-CommanderScript")
                    script = args[i + 1];
            if (script == null || !File.Exists(script))
            {
                Console.Error.WriteLine("Cannot open command file: " + script);
                return 1;
            }

            // The program is started as <folder>\JLink.exe; under Mono the backslash is no separator.
            string flash = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/')), "flash.bin");
            foreach (string line in File.ReadAllLines(script))
            {
                string[] command = line.Trim().Split(new[] { ' ' }, 2);
                switch (command[0])
                {
                    case "":
                        break;
                    // power only echoes its argument here, whereas J-Link Commander switches the
                    // probe's target power supply.
                    case "power":
                        Console.WriteLine("Target power " + command[1]);
                        break;
                    case "sleep":
                        Thread.Sleep(int.Parse(command[1]));
                        Console.WriteLine("Sleep(" + command[1] + ")");
                        break;
                    // h only prints here, while J-Link Commander halts the target CPU.
                    case "h":
                        Console.WriteLine("CPU halted");
                        break;
                    case "loadfile":
                        // loadfile "<file>",<address>; the address is hex, with or without 0x.
                        int comma = command[1].LastIndexOf(',');
                        string file = command[1].Substring(0, comma).Trim().Trim('"');
                        string address = command[1].Substring(comma + 1).Trim();
                        if (address.StartsWith("0x"))
                            address = address.Substring(2);
                        long start = long.Parse(address, NumberStyles.HexNumber);
                        if (!File.Exists(file))
                        {
                            Console.Error.WriteLine("Could not open file: " + file);
                            return 1;
                        }
                        byte[] data = File.ReadAllBytes(file);
                        using (FileStream fs = new FileStream(flash, FileMode.OpenOrCreate))
                        {
                            fs.Position = fs.Length;
                            while (fs.Position < start)
                                fs.WriteByte(0xFF);
                            fs.Position = start;
                            fs.Write(data, 0, data.Length);
                        }
                        Console.WriteLine("Downloading file [{0}]: {1} bytes at 0x{2:X8}. O.K.", file, data.Length, start);
                        break;
                    default:
                        Console.Error.WriteLine("Unknown command: " + command[0]);
                        break;
                }
            }
            return 0;
        }
    }
}
