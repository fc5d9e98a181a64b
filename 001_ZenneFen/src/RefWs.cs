/*
 * Wraps a generated SOAP client for a remote feature, link and address service. The constructor
 * builds the client from the "LvWSSoap" endpoint configuration and a remote address, then logs in
 * and stores the integer session id. Each service method after that passes Session with its
 * request. Those methods share one pattern: clear _error, call the client, read ids or values from
 * the child nodes of the returned XmlNode, and on a Message element or any exception store text in
 * _error and return an empty list or false. Login errors are not caught, so they leave the
 * constructor as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml;
using ZenneFen.ServiceReferenceLv;

namespace ZenneFen
{
  public class RefWs
  {
    /// <summary>
    /// Initial value of _session; isSession compares Session against it to tell whether login
    /// stored an id.
    /// </summary>
    private const int ERRID = -1;
    /// <summary>
    /// Passed as the srid argument to Login; no other member uses it.
    /// </summary>
    private const int SRID = -1;

    /// <summary>
    /// Text of the last failure. Each public service method sets it to null before its request, so
    /// it describes only the most recent call.
    /// </summary>
    private string _error = null;
    /// <summary>
    /// Holds ERRID until login parses the id from the Login response. The public Session setter can
    /// also replace it.
    /// </summary>
    private int _session = ERRID;
    /// <summary>
    /// Assigned by create, which the constructor runs before login because login already calls
    /// through it.
    /// </summary>
    private LvWSSoap _client = null;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="LvRemoteAddress"></param>
    /// <param name="LvUsername"></param>
    /// <param name="LvPassword"></param>
    /// <param name="LvScopeId"></param>
    public RefWs(string LvRemoteAddress, string LvUsername, string LvPassword, int LvScopeId)
    {
      // konfig
      create(LvRemoteAddress);
      // login
      login(LvUsername, LvPassword, LvScopeId);
    }

    /// <summary>
    /// error
    /// </summary>
    public string Error
    {
      get
      {
        return _error;
      }
    }

    /// <summary>
    /// if error
    /// </summary>
    /// <returns></returns>
    public bool isError()
    {
      // An empty result list is also a normal answer, so callers need this to tell "nothing found"
      // from "call failed".
      return (_error != null);
    }

    /// <summary>
    /// create
    /// </summary>
    /// <param name="LvRemoteAddress"></param>
    private void create(string LvRemoteAddress)
    {
      // configuration specified in App.Config
      string configurationName = "LvWSSoap";
      // create client
      _client = new LvWSSoapClient(configurationName, LvRemoteAddress);
    }



    /// <summary>
    /// Takes the Value of the first child node of the Login response as the session id and returns
    /// at once. A text node has a Value; an element does not, so an element child is read as a
    /// failure, and the whole response text is thrown. If the response has no children, Session
    /// keeps ERRID and no exception is thrown.
    /// </summary>
    private void login(string LvUsername, string LvPassword, int LvScopeId)
    {
      int srid = SRID;

      XmlNode node = _client.Login(LvUsername, LvPassword, LvScopeId, srid);

      foreach (XmlNode child in node.ChildNodes)
      {
        string value = child.Value;
        if (value == null)
        {
          // Nothing in this class catches this, so it propagates out of the constructor.
          throw new Exception("LV Failure: " + node.InnerText);
        }

        // session
        Session = Convert.ToInt32(value);

        // done
        return;
      }

    }

    public int Session
    {
      get
      {
        return _session;
      }
      set
      {
        _session = value;
      }
    }

    /// <summary>
    /// For example, after a login that parsed "123", Session is 123 and this returns true; if login
    /// found no child nodes, Session is still -1 and this returns false.
    /// </summary>
    public bool isSession()
    {
      return (Session != ERRID);
    }

    /// <summary>
    /// create feature
    /// </summary>
    /// <param name="feature"></param>
    /// <returns></returns>
    public List<int> createFeature(string feature)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        bool includeWktForExtents = false;
        // The feature string is sent as given; false asks the service to leave extent WKT out of
        // the response.
        XmlNode node = _client.CreateFeature(session, feature, includeWktForExtents);

        List<int> addedObjectIds = new List<int>();
        // The foreach casts each child to XmlElement, so a child that is not an element throws and
        // ends in the catch below.
        foreach (XmlElement e in node.ChildNodes)
        {
          if (e.Name == "Message")
          {
            // A Message element ends the scan: any ObjectIds already collected are discarded and
            // the message becomes the error.
            _error = e.InnerText;
            return new List<int>();
          }

          // Elements with names other than Message and ObjectId are skipped.
          if (e.Name == "ObjectId")
          {
            string s = e.InnerText;
            int i = Convert.ToInt32(s);
            addedObjectIds.Add(i);
          }
        }

        return addedObjectIds;
      }
      catch (Exception e)
      {
        // Service faults and ObjectId text that does not parse as an int both end here, with an
        // empty list.
        _error = e.Message;
        return new List<int>();
      }
    }

    /// <summary>
    /// update feature
    /// </summary>
    /// <param name="feature"></param>
    /// <returns></returns>
    public List<int> updateFeature(string feature)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        bool includeWktForExtents = false;
        // Response handling is the same as in createFeature: Message means failure, and each
        // ObjectId is parsed into the result.
        XmlNode node = _client.UpdateFeature(session, feature, includeWktForExtents);


        List<int> addedObjectIds = new List<int>();
        foreach (XmlElement e in node.ChildNodes)
        {
          if (e.Name == "Message")
          {
            _error = e.InnerText;
            return new List<int>();
          }

          if (e.Name == "ObjectId")
          {
            string s = e.InnerText;
            int i = Convert.ToInt32(s);
            addedObjectIds.Add(i);
          }
        }

        return addedObjectIds;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<int>();
      }

    }

    /// <summary>
    /// </summary>
    /// <param name="sObjectId"></param>
    /// <returns></returns>
    private string createRemoveFeatureXML(string sObjectId)
    {
      // xml
      string xml = @"<?xml version=""1.0"" encoding=""utf-8"" ?>";
      // Builds a FeatureVersions document holding one FeatureVersion. sObjectId is concatenated
      // without escaping; removeFeature supplies it from int.ToString().
      xml += @"<FeatureVersions xsi:schemaLocation=""http://www.ellatra.se/LvWS/ FeatureVersion.xsd"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://www.ellatra.se/LvWS/"">";
      xml += @"<FeatureVersion>";
      xml += "<ObjectId>" + sObjectId + @"</ObjectId>";
      xml += @"<VersionIds>";
      // The same VersionId value is sent for every removal.
      xml += @"<VersionId>-2</VersionId>";
      xml += @"</VersionIds>";
      xml += @"</FeatureVersion>";
      xml += @"</FeatureVersions>";

      return xml;
    }

    /// <summary>
    /// remove feature
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns></returns>
    public bool removeFeature(int objectId)
    {
      try
      {
        // reset error
        _error = null;

        // The objectId is wrapped in the FeatureVersions document, and the RemoveFeatures response
        // is then searched for that same id.
        int session = Session;

        // create xml
        string featureVersions = createRemoveFeatureXML(objectId.ToString());
        // make the request to service
        XmlNode node = _client.RemoveFeatures(session, featureVersions);

        // Only the first child is inspected at each level under RemovedFeatures, so a match needs
        // the response order RemovedFeatures, FeatureVersion, ObjectId.
        foreach (XmlNode child in node.ChildNodes)
        {
          if (child.Name == "RemovedFeatures")
          {
            XmlNode childOfChild = child.FirstChild;
            if (childOfChild.Name == "FeatureVersion")
            {
              XmlNode childOfChildOfChild = childOfChild.FirstChild;
              if (childOfChildOfChild.Name == "ObjectId")
              {
                string s = childOfChildOfChild.InnerText;
                int i = Convert.ToInt32(s);
                // For example, removeFeature(42) returns true when the path
                // RemovedFeatures/FeatureVersion/ObjectId holds "42"; if it holds "43" the scan
                // goes on.
                if (i == objectId)
                {
                  return true;
                }
              }
            }
          }
        }

        // Reached whenever no matching id was found, including when RemovedFeatures is present but
        // names another id.
        _error = "XML Invalid response (No RemovedFeatures) from RemoveFeatures";
        return false;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return false;
      }
    }

    /// <summary>
    /// get features
    /// </summary>
    /// <param name="objectIds"></param>
    /// <returns></returns>
    public List<int> getFeatures(string objectIds)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        bool includeWktForExtents = false;
        // objectIds is passed through unchanged, in whatever list form the service accepts.
        XmlNode node = _client.GetFeatures(session, objectIds, includeWktForExtents);

        List<int> addedObjectIds = new List<int>();
        foreach (XmlNode f in node.ChildNodes)
        {
          // Every child of the response must contain an ObjectId element. The indexer gives null
          // for a missing one, and the call then ends in the catch with an empty list.
          string s = f["ObjectId"].InnerText;
          int i = Convert.ToInt32(s);

          addedObjectIds.Add(i);
        }

        return addedObjectIds;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<int>();
      }
    }

    /// <summary>
    /// createFeatureIdsXML
    /// </summary>
    /// <param name="featureTypeName"></param>
    /// <param name="attributeName"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public string createFeatureIdsXML(string featureTypeName, string attributeName, string value)
    {
      string xml = @"<?xml version=""1.0"" encoding=""utf-8"" ?>";
      // Builds a search for one feature type with a single attribute condition, joined under an
      // AND operator element.
      xml += @"<FeatureSearchCondition xmlns=""http://www.ellatra.se/LvWS/"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.ellatra.se/LvWS/ FeatureSearchCondition.xsd"">";
      // Names and values are escaped, so quotes, ampersands or angle brackets in them stay text.
      xml += @"<FeatureCondition FeatureTypeName=""" + SecurityElement.Escape(featureTypeName) + @""">";
      xml += @"<AttributeConditions BinaryOperator=""AND"">";
      // A null or empty value gives a notequals condition instead of equals. For example, ("Type",
      // "Name", "") asks for Name notequals an empty Value, while ("Type", "Name", "A") asks for
      // Name equals "A".
      if (string.IsNullOrEmpty(value))
      {
        xml += @"<AttributeValueCondition AttributeName=""" + SecurityElement.Escape(attributeName) + @""" RelationalOperator=""notequals"" Value=""" + SecurityElement.Escape(value) + @""" Negating=""false""/>";
      }
      else
      {
        xml += @"<AttributeValueCondition AttributeName=""" + SecurityElement.Escape(attributeName) + @""" RelationalOperator=""equals"" Value=""" + SecurityElement.Escape(value) + @""" Negating=""false""/>";
      }
      xml += @"</AttributeConditions>";
      xml += @"</FeatureCondition>";
      // An empty StreetNameCondition is always appended after the feature condition.
      xml += @"<StreetNameCondition/>";
      xml += @"</FeatureSearchCondition>";

      return xml;
    }

    /// <summary>
    /// get feature ids
    /// </summary>
    /// <param name="featureTypeName"></param>
    /// <param name="attributeName"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public List<int> getFeatureIds(string featureTypeName, string attributeName, string value)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        // The search document comes from createFeatureIdsXML. Each result child must carry an
        // ObjectId element, as in getFeatures.
        string xml = createFeatureIdsXML(featureTypeName, attributeName, value);
        XmlNode node = _client.GetFeatureListForSearchConditions(session, xml);

        List<int> addedObjectIds = new List<int>();
        foreach (XmlNode f in node.ChildNodes)
        {
          string s = f["ObjectId"].InnerText;

          int i = Convert.ToInt32(s);

          addedObjectIds.Add(i);
        }

        return addedObjectIds;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<int>();
      }
    }

    /// <summary>
    /// Same parsing as getFeatureIds, but the caller supplies the complete search-condition
    /// document, which is sent unchanged.
    /// </summary>
    public List<int> getAllFeatureIds(string searchConditions)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        XmlNode node = _client.GetFeatureListForSearchConditions(session, searchConditions);

        List<int> addedObjectIds = new List<int>();
        foreach (XmlNode f in node.ChildNodes)
        {
          string s = f["ObjectId"].InnerText;

          int i = Convert.ToInt32(s);

          addedObjectIds.Add(i);
        }

        return addedObjectIds;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<int>();
      }
    }

    public List<int> getNearestLinks(double easting, double northing)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        // Fixed request: traffic types 1, maximum distance 100, one result at most, no street-name
        // filter and no WKT. The list therefore holds at most one LinkId if the service honours
        // the limit.
        int trafficTypes = 1;
        double maxDistance = 100;
        int maxNrOfResults = 1;
        string streetNamePattern = "";

        XmlNode node = _client.GetNearestLinks(session, easting, northing, trafficTypes, maxDistance, maxNrOfResults, streetNamePattern, false);

        List<int> addedObjectIds = new List<int>();
        foreach (XmlNode f in node.ChildNodes)
        {
          // Each child must have a LinkId element; a child without one ends in the catch with an
          // empty list.
          string s = f["LinkId"].InnerText;

          int i = Convert.ToInt32(s);

          addedObjectIds.Add(i);
        }

        return addedObjectIds;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<int>();
      }
    }

    /// <summary>
    /// get project point
    /// </summary>
    /// <param name="linkId"></param>
    /// <param name="easting"></param>
    /// <param name="northing"></param>
    /// <returns></returns>
    public List<WsProjectPoint> getProjectPoint(double easting, double northing, int linkId)
    {
      // Builds at most one WsProjectPoint. The fields are read only when the response has exactly
      // five children; any other count returns an empty list and leaves _error null.
      try
      {
        // reset error
        _error = null;

        int session = Session;

        XmlNode node = _client.ProjectPoint(session, easting, northing, linkId);
        List<WsProjectPoint> projectPointList = new List<WsProjectPoint>();
        // Inside this branch the three strings start as "" rather than null, and InnerText is
        // never null. The created point therefore never reports isEmpty, even if some element
        // names are missing.
        if (node.ChildNodes.Count == 5)
        {
          String sPosition = "";
          String sLateralPosition = "";
          String sLateralDist = "";
          foreach (XmlElement e in node.ChildNodes)
          {
            if (e.Name == "Position")
            {
              sPosition = e.InnerText;
            }
            if (e.Name == "LateralPosition")
            {
              sLateralPosition = e.InnerText;
            }
            if (e.Name == "LateralDist")
            {
              sLateralDist = e.InnerText;
            }
          }

          // linkId here is the caller's argument, converted to text, not a value read from the
          // response.
          WsProjectPoint projectPoint = new WsProjectPoint(linkId.ToString(), sPosition, sLateralPosition, sLateralDist);
          projectPointList.Add(projectPoint);
        }

        return projectPointList;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<WsProjectPoint>();
      }
    }

    public List<string> getAllStreetNames()
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;

        // street names with wildcard *
        string streetNamePattern = "*";
        string optionalMunicipality = "";
        string optionalPostalArea = "";
        string optionalPostalCode = "";

        XmlNode node = _client.GetStreetNames(session, streetNamePattern, optionalMunicipality, optionalPostalArea, optionalPostalCode);

        List<string> addedStreetNames = new List<string>();
        // Names sit one level down: every StreetName element inside each child is collected. A
        // child whose own children are not all elements throws in the cast and ends in the catch.
        foreach (XmlNode child in node.ChildNodes)
        {
          foreach (XmlElement e in child.ChildNodes)
          {
            if (e.Name == "StreetName")
            {
              string s = e.InnerText;
              addedStreetNames.Add(s);
            }
          }

        }

        return addedStreetNames;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<string>();
      }
    }

    /// <summary>
    /// get address
    /// </summary>
    /// <param name="streetNamePattern"></param>
    /// <param name="streetNumPattern"></param>
    /// <returns></returns>
    public List<WsAddress> getAddress(string streetNamePattern, string streetNumPattern)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        // The municipality pattern is fixed here rather than taken from the caller. Postal filters
        // are left empty, and traffic types 0 are sent for address connections.
        string municipalityPattern = "Stockholm";
        string postalCodePattern = "";
        string postalAreaPattern = "";
        int includeAddressConnectionsForTrafficTypes = 0;

        XmlNode node = _client.GetAddresses(session, municipalityPattern, streetNamePattern, streetNumPattern, postalCodePattern, postalAreaPattern, includeAddressConnectionsForTrafficTypes);

        List<WsAddress> addedAddressList = new List<WsAddress>();
        foreach (XmlNode child in node.ChildNodes)
        {
          // Each child must contain all six elements read here; a missing one yields a null
          // indexer result and ends the call in the catch.
          string municipality = child["Municipality"].InnerText;
          string postalArea = child["PostalArea"].InnerText;
          string postalCode = child["PostalCode"].InnerText;
          string streetName = child["StreetName"].InnerText;
          string streetNum = child["StreetNum"].InnerText;
          string point = child["WKT"].InnerText;

          // WsConvert splits the WKT on spaces and parentheses and parses pieces 2 and 3. For
          // example, "POINT (100.5 200)" splits into "POINT", "", "100.5", "200", "", giving
          // easting 100.5 and northing 200, with "." replaced by the current culture's decimal
          // separator before parsing.
          WsPosition position = WsConvert.pointToPosition(point);
          WsAddress address = new WsAddress(streetName, streetNum, position);

          addedAddressList.Add(address);
        }

        return addedAddressList;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<WsAddress>();
      }
    }

    public List<string> getAddressLinks(string streetNamePattern)
    {
      try
      {
        // reset error
        _error = null;

        int session = Session;
        int trafficTypes = 1;
        int maxNrOfResults = 1000;
        // Requests up to 1000 links of traffic types 1 for the pattern, without WKT.
        XmlNode node = _client.GetLinksForStreetName(session, trafficTypes, maxNrOfResults, streetNamePattern, false);

        List<string> links = new List<string>();
        foreach (XmlNode child in node.ChildNodes)
        {
          string ids = child["LinkId"].InnerText;
          string names = child["Name"].InnerText;

          // Each entry joins LinkId and Name with a comma; for example, link 17 named "Main"
          // becomes "17,Main".
          string info = ids + "," + names;

          links.Add(info);
        }

        return links;
      }
      catch (Exception e)
      {
        _error = e.Message;
        return new List<string>();
      }
    }

  }
}
