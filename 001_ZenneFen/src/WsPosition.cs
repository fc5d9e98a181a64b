/*
 * Plain easting and northing pair, produced from WKT by WsConvert. isEmpty treats (0, 0) as no
 * position, so a real point at exactly that origin also reads as empty.
 */
namespace ZenneFen
{
  public class WsPosition
  {
    double _easting = 0;
    double _northing = 0;

    public WsPosition() { }

    public WsPosition(double easting, double northing)
    {
      _easting = easting;
      _northing = northing;
    }

    public bool isEmpty()
    {
      return _easting == 0 && _northing == 0;
    }

    public double Easting
    {
      get
      {
        return _easting;
      }
      set
      {
        _easting = value;
      }
    }

    public double Northing
    {
      get
      {
        return _northing;
      }
      set
      {
        _northing = value;
      }
    }
  }
}
