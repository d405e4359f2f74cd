// Stands in for Adobe DNG Converter (Adobe's raw-to-DNG converter, a Windows program not present here).
// Takes the launcher's command line (-u or -c, -l, -p0/1/2, -dng1.3, -d DIR, -o NAME, SOURCE)
// and writes DIR/NAME as a plain copy of SOURCE: it keeps the source's TIFF and EXIF tags,
// which is all the launcher reads back from a converted DNG.
using System;
using System.IO;

namespace com.bridenia.stubs
{
    static class AdobeDngConverter
    {
        static int Main(string[] args)
        {
            string dir = null;
            string name = null;
            string source = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-d" && i + 1 < args.Length)
                {
                    dir = args[++i];
                }
                else if (args[i] == "-o" && i + 1 < args.Length)
                {
                    name = args[++i];
                }
                else if (!args[i].StartsWith("-"))
                {
                    source = args[i];
                }
            }
            if (source == null || dir == null || name == null)
            {
                Console.Error.WriteLine("usage: -d DIR -o NAME SOURCE");
                return 1;
            }
            File.Copy(source, Path.Combine(dir, name), true);
            return 0;
        }
    }
}
