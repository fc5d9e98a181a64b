/*
 * Carries one point-projection result for a link as four strings: the text read by
 * RefWs.getProjectPoint, kept without parsing into numbers.
 */
namespace ZenneFen
{
  public class WsProjectPoint
  {
    private string _sLinkId = null;
    private string _sPosition = null;
    private string _sLateralPosition = null;
    private string _sLateralDist = null;

    public WsProjectPoint(string sLinkId, string sPosition, string sLateralPosition, string sLateralDist)
    {
        _sLinkId = sLinkId;
        _sPosition = sPosition;
        _sLateralPosition = sLateralPosition;
        _sLateralDist = sLateralDist;
    }

    public bool isEmpty()
    {
      // sLinkId is left out of this check. Because getProjectPoint passes empty strings rather
      // than null for missing fields, its results never count as empty here.
      return _sPosition == null &&
      _sLateralPosition == null &&
      _sLateralDist == null;
    }

    public string sLinkId
    {
      get
      {
        return _sLinkId;
      }
      set
      {
        _sLinkId = value;
      }
    }

    public string sPosition
    {
        get
      {
        return _sPosition;
      }
      set
      {
        _sPosition = value;
      }
    }

    public string sLateralPosition
    {
      get
      {
        return _sLateralPosition;
      }
      set
      {
        _sLateralPosition = value;
      }
    }

    public string sLateralDist
    {
      get
      {
        return _sLateralDist;
      }
      set
      {
        _sLateralDist = value;
      }
    }
  }
}
