/*
 * Builds KML 2.2 markup as plain strings: point placemarks, tessellated line placemarks, line and
 * icon styles, and style maps that pair a normal style with a highlight style. It also builds
 * whole documents holding a network link or a ground overlay. Arguments are concatenated as given,
 * with no XML escaping, and descriptions are wrapped in CDATA. The head and end fields wrap
 * placemarks and styles into a document, and the two document builders use them too.
 */
namespace 读取EXCEL
{
    /// <summary>
    /// KML文本生成类：点、线、样式、网络链接和图片叠加层
    /// </summary>
    public class creatsimplepointarray
    {
        /// <summary>
        /// Every document built here starts with this text and must end with pointandlineend, so
        /// that Document and kml are closed.
        /// </summary>
        public string pointandlinehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>";
        public string pointandlineend = "</Document></kml>";
        /// <summary>
        /// KML colours are written aabbggrr, so ff00ffff is opaque yellow; the width is 4 pixels.
        /// </summary>
        public string yellow4linestyle = "<Style id=\"yellow4\"><LineStyle><color>ff00ffff</color><width>4</width></LineStyle></Style>";

        /// <summary>
        /// 样式引用：空串不引用，未带#的样式id补上#
        /// </summary>
        private string styleref(string styleurl)
        {
            // An empty id produces no styleUrl element. Both "a" and "#a" give
            // <styleUrl>#a</styleUrl>.
            if (styleurl == "") return "";
            return "<styleUrl>" + (styleurl.StartsWith("#") ? styleurl : "#" + styleurl) + "</styleUrl>";
        }

        public string creatpointplacemark(string name, string description, string styleurl, string coordinates)
        {
            // Point coordinates follow KML's lon,lat[,alt] order in decimal degrees.
            return "<Placemark><name>" + name + "</name><description><![CDATA[" + description + "]]></description>" + styleref(styleurl)
                 + "<Point><coordinates>" + coordinates + "</coordinates></Point></Placemark>";
        }

        public string creatsimpleline(string name, string description, string styleurl, string coordinates)
        {
            // With tessellate set to 1, a line clamped to the ground follows the terrain between
            // vertices. The coordinates are space-separated lon,lat,alt tuples, such as those
            // produced by Class1.getcoordslist.
            return "<Placemark><name>" + name + "</name><description><![CDATA[" + description + "]]></description>" + styleref(styleurl)
                 + "<LineString><tessellate>1</tessellate><coordinates>" + coordinates + "</coordinates></LineString></Placemark>";
        }

        /// <summary>
        /// 正常/高亮两种状态的样式对，id指向StyleMap，两个Style为id_normal与id_highlight
        /// </summary>
        private string creatstylemap(string id, string normalstyle, string highlightstyle)
        {
            // Style ids are derived from id. For example, id "s1" gives StyleMap s1 pointing to
            // #s1_normal and #s1_highlight, so the two Style strings passed in must carry those
            // ids, as both public builders ensure.
            return "<StyleMap id=\"" + id + "\"><Pair><key>normal</key><styleUrl>#" + id + "_normal</styleUrl></Pair>"
                 + "<Pair><key>highlight</key><styleUrl>#" + id + "_highlight</styleUrl></Pair></StyleMap>" + normalstyle + highlightstyle;
        }

        private string creatlinestyle(string id, string color, string width)
        {
            return "<Style id=\"" + id + "\"><LineStyle><color>" + color + "</color><width>" + width + "</width></LineStyle></Style>";
        }

        public string creatlinearraystyle(string id, string color, string width, string highlightcolor, string highlightwidth)
        {
            return creatstylemap(id, creatlinestyle(id + "_normal", color, width), creatlinestyle(id + "_highlight", highlightcolor, highlightwidth));
        }

        public string creatzdyplacemarkstyle(string id, string iconcolor, string iconscale, string iconhref, string labelcolor, string labelscale)
        {
            // Colours are aabbggrr hex, and each scale multiplies the default size of the icon or
            // label.
            return "<Style id=\"" + id + "\"><IconStyle><color>" + iconcolor + "</color><scale>" + iconscale + "</scale><Icon><href>" + iconhref
                 + "</href></Icon></IconStyle><LabelStyle><color>" + labelcolor + "</color><scale>" + labelscale + "</scale></LabelStyle></Style>";
        }

        public string creatpointarraystyle(string id, string iconcolor, string iconscale, string iconhref, string labelcolor, string labelscale,
            string highlighticoncolor, string highlighticonscale, string highlighticonhref, string highlightlabelcolor, string highlightlabelscale)
        {
            return creatstylemap(id, creatzdyplacemarkstyle(id + "_normal", iconcolor, iconscale, iconhref, labelcolor, labelscale),
                creatzdyplacemarkstyle(id + "_highlight", highlighticoncolor, highlighticonscale, highlighticonhref, highlightlabelcolor, highlightlabelscale));
        }

        public string creatnetworklink(string name, string href, string refreshmode, string refreshinterval)
        {
            // This returns a complete KML document, not a fragment. refreshmode takes a KML
            // refreshMode value such as onInterval, and refreshinterval is given in seconds.
            return pointandlinehead + "<NetworkLink><name>" + name + "</name><Link><href>" + href + "</href><refreshMode>" + refreshmode
                 + "</refreshMode><refreshInterval>" + refreshinterval + "</refreshInterval></Link></NetworkLink>" + pointandlineend;
        }

        public string creatimageoverlay(string name, string color, string href, string draworder, string altitudemode,
            string north, string south, string east, string west, string rotation)
        {
            // The LatLonBox edges are in decimal degrees. Rotation is in degrees counter-clockwise
            // about the box centre, color tints the image, and draworder stacks overlapping
            // overlays.
            return pointandlinehead + "<GroundOverlay><name>" + name + "</name><color>" + color + "</color><drawOrder>" + draworder
                 + "</drawOrder><Icon><href>" + href + "</href></Icon><altitudeMode>" + altitudemode + "</altitudeMode><LatLonBox><north>" + north
                 + "</north><south>" + south + "</south><east>" + east + "</east><west>" + west + "</west><rotation>" + rotation
                 + "</rotation></LatLonBox></GroundOverlay>" + pointandlineend;
        }
    }
}
