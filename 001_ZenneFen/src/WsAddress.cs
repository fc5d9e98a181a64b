/*
 * Holds one address result as a street name, street number and WsPosition; RefWs.getAddress fills
 * it from the service response. isEmpty is true only when all three fields are null, which is the
 * state the parameterless constructor leaves.
 */
namespace ZenneFen
{
  public class WsAddress
  {
    private string _streetname = null;
    private string _streetnumber = null;
    private WsPosition _streetposition = null;

    public WsAddress() { }

    public WsAddress(string streetname, string streetnumber, WsPosition streetposition)
    {
      _streetname = streetname;
      _streetnumber = streetnumber;
      _streetposition = streetposition;
    }

    public bool isEmpty()
    {
      return _streetname == null && _streetnumber == null && _streetposition == null;
    }

    public string Streetname
    {
      get
      {
        return _streetname;
      }
      set
      {
        _streetname = value;
      }
    }

    public string Streetnumber
    {
      get
      {
        return _streetnumber;
      }
      set
      {
        _streetnumber = value;
      }
    }

    public WsPosition Streetposition
    {
      get
      {
        return _streetposition;
      }
      set
      {
        _streetposition = value;
      }
    }

  }

}
