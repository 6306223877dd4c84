// Stand-in for the ticket printer device: each printed ticket becomes one text file in the folder
// named by the env var PRINTER_OUT (default "printed" in the current directory).
using System;
using System.IO;

namespace PrinterControl
{
    public static class Printer
    {
        public static string Print(string name, string text)
        {
            string dir = Environment.GetEnvironmentVariable("PRINTER_OUT");
            if (string.IsNullOrEmpty(dir))
            {
                dir = "printed";
            }
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name + ".txt");
            File.WriteAllText(path, text);
            return path;
        }
    }
}
