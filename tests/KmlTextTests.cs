/*
 * Builds one KML document from creatsimplepointarray fragments: a head, two style blocks, one
 * preset line style, a point, a line and an end. It parses the result and collects every id
 * attribute, then checks two things. Each styleUrl must name one of those ids. The point's
 * coordinates must come through unchanged. The assembly attribute turns off parallel test runs,
 * because tests elsewhere share running Excel instances and a process-wide environment variable.
 */
using System.Xml.Linq;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class KmlTextTests
    {
        readonly 读取EXCEL.creatsimplepointarray cr = new 读取EXCEL.creatsimplepointarray();

        [Fact]
        public void StylesAndPlacemarksParseAndReferToTheirIds()
        {
            string kml = cr.pointandlinehead
                + cr.creatpointarraystyle("ABC", "ff0000ff", "1", "http://x/a.png", "ffffffff", "1", "ff00ff00", "2", "http://x/b.png", "ff00ffff", "2")
                + cr.creatlinearraystyle("lineshare", "ff0000ff", "2", "ff00ff00", "4")
                + cr.yellow4linestyle
                + cr.creatpointplacemark("P1", "<hr>a:b</hr>", "#ABC", "120.1,30.2,0")
                + cr.creatsimpleline("L1", "", "yellow4", "120.1,30.2,0 120.2,30.3,0")
                + cr.pointandlineend;
            XNamespace k = "http://www.opengis.net/kml/2.2";
            var doc = XDocument.Parse(kml);
            var ids = new System.Collections.Generic.HashSet<string>();
            foreach (var e in doc.Descendants()) if (e.Attribute("id") != null) ids.Add(e.Attribute("id").Value);
            // TrimStart removes a leading # only if there is one, so "#ABC" and a bare "yellow4"
            // both compare against the raw id value.
            foreach (var url in doc.Descendants(k + "styleUrl")) Assert.Contains(url.Value.TrimStart('#'), ids);
            Assert.Equal("120.1,30.2,0", doc.Descendants(k + "Point").Elements(k + "coordinates").Single().Value);
        }
    }
}
