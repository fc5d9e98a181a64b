using System;
using System.Globalization;

namespace ZenneFen
{
  public class WsConvert
  {

    /// <summary>
    /// get separator
    /// </summary>
    /// <returns></returns>
    public static string getSeparator()
    {
      // Follows the current thread culture, so parsing depends on the machine's regional settings.
      CultureInfo ci = CultureInfo.CurrentCulture;
      NumberFormatInfo ninfo = ci.NumberFormat;
      string separator = ninfo.NumberDecimalSeparator;

      return separator;
    }

    /// <summary>
    /// WKT = POINT EAST NORTH
    /// </summary>
    /// <param name="WKT"></param>
    /// <returns></returns>
    public static WsPosition pointToPosition(string WKT)
    {
      char[] delimiterChars = { ' ', '(', ')' };
      // "POINT (E N)" splits into "POINT", "", "E", "N", "" because the space and the parenthesis
      // each cut; this is why indexes 2 and 3 are used.
      string[] points = WKT.Split(delimiterChars);

      string sEasting = points[2];
      string sNorthing = points[3];

      // return position
      return pointToPosition(sEasting, sNorthing);
    }

    /// <summary>
    /// string to point conversion
    /// </summary>
    /// <param name="sEasting"></param>
    /// <param name="sNorthing"></param>
    /// <returns></returns>
    public static WsPosition pointToPosition(string sEasting, string sNorthing)
    {
      String separator = WsConvert.getSeparator();
      // The service sends "." decimals; under a comma culture "12.5" becomes "12,5" so
      // double.Parse reads it. A group separator equal to "." is not handled.
      if (separator != ".")
      {
        sEasting = sEasting.Replace(".", separator);
        sNorthing = sNorthing.Replace(".", separator);
      }

      double easting = double.Parse(sEasting);
      double northing = double.Parse(sNorthing);

      return new WsPosition(easting, northing);
    }

  }
}
