// Reads the KML file named on the command line and prints what KML转换类 makes of it:
// the number of points, lines and rings, then the points and lines as MapInfo MIF text.
using System;
using System.IO;
using WindowsApplication1;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 1) { Console.Error.WriteLine("usage: KmlInfo file.kml"); return 1; }
        string kml = File.ReadAllText(args[0]);
        var km = new KML转换类();
        Console.WriteLine("points: {0}, lines: {1}, rings: {2}", km.numberofpoint(kml), km.numberofline(kml), km.numberoflinearring(kml));
        Console.WriteLine(km.kmllinetomif(kml) + km.kmlpointtomif(kml));
        return 0;
    }
}
