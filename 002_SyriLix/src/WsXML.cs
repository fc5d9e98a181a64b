/*
 * Builds a single XML string describing one feature, rooted at an LvFeature element in a fixed
 * namespace. The public create overloads are the only entry points. The fuller overload starts a
 * new XmlDocument and fills the root's header elements. It then builds a repeated AttributeValue
 * block and one PointExtent block through paired private create and append helpers that share
 * element fields. The elements are created fresh by one helper and attached by the other, so each
 * pair must run in that order. The finished document is serialized, and two text replacements
 * strip the standalone flag and empty namespace declarations.
 */
using System;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using ZenneFen;

namespace SyriLix
{
  /// <summary>
  /// The document and every element under construction live in instance fields, so one instance
  /// should build one document at a time.
  /// </summary>
  public class WsXML
    {
        // Definiera root namespace och anropsnamn
        const string NAME_SPACE = "http://www.astando.se/LvWS/";

        // Definiera XmlDocument objektet
        XmlDocument _doc;

        // Definiera rootElementet
        XmlElement _eRoot;

        // Definiera elementAttributeValues med dess childs
        XmlElement _eAttributeValues;
        /// <summary>
        /// Reassigned by createElementAttr for each attribute entry, then attached under
        /// _eAttributeValues by appendAttributes.
        /// </summary>
        XmlElement _eAttributeValue;
        XmlElement _eAttrNo;
        XmlElement _eAttrName;
        XmlElement _eAttrValueNo;
        XmlElement _eAttrValue;
        XmlElement _eAttrDescription;

        // Definiera elementExtents med dess childs
        XmlElement _eExtents;
        /// <summary>
        /// Reassigned by createExtents and createElementExtent, then attached by appendExtents.
        /// </summary>
        XmlElement _eExtentsPoint;
        XmlElement _eExtentNo;
        XmlElement _eExtentLinkId;
        XmlElement _eExtentPosition;
        XmlElement _eExtentLateralPosition;
        XmlElement _eExtentLateralDist;
        XmlElement _eExtentHeightPosition;
        XmlElement _eExtentVerticalDist;
        XmlElement _eExtentDirection;
        XmlElement _eExtentLaneCode;

        public WsXML()
        { }

        /// <summary>
        /// Skapa XmlDocument-objektet
        /// </summary>
        private void createDocument()
        {
            // Each call discards the previous document, so elements left in the fields from an
            // earlier create belong to the old document and must be recreated before use.
            _doc = new XmlDocument();
        }

        /// <summary>
        /// Skapa XML-deklarationen
        /// </summary>
        private void createDeclaration()
        {
            XmlDeclaration xmldecl = _doc.CreateXmlDeclaration("1.0", null, null);

            // Setting the encoding here makes the serialized declaration read <?xml version="1.0"
            // encoding="UTF-8" standalone="yes"?>; create later removes the standalone part.
            xmldecl.Encoding = "UTF-8";

            xmldecl.Standalone = "yes";

            _doc.AppendChild(xmldecl);
        }

        /// <summary>
        /// Skapa root
        /// </summary>
        private void createElementRoot()
        {
            // Only the root carries the namespace, and the children are created without one, so
            // serialization marks each direct child with xmlns="" until create strips it.
            _eRoot = _doc.CreateElement("LvFeature", NAME_SPACE);
        }

        /// <summary>
        /// Skapa AttributeValue-elementet med dess childs
        /// </summary>
        private void createElementAttr()
        {
            // Fresh elements are needed for every entry, because AppendChild on a node already in
            // the tree moves it instead of copying it, which would leave only one AttributeValue.
            _eAttributeValue = _doc.CreateElement("AttributeValue");

            _eAttrNo = _doc.CreateElement("AttributeNo");

            _eAttrName = _doc.CreateElement("AttributeName");

            _eAttrValueNo = _doc.CreateElement("AttributeValueNo");

            _eAttrValue = _doc.CreateElement("Value");

            _eAttrDescription = _doc.CreateElement("Description");
        }

        private void createAttributes() {
            // Must run before the first appendAttributes, which appends into this container.
            _eAttributeValues = _doc.CreateElement("AttributeValues");
        }

        private void appendAttributes() {
            // The child order set here is the order the elements appear in the output, and
            // Description is attached with no text.
            _eAttributeValue.AppendChild(_eAttrNo);

            _eAttributeValue.AppendChild(_eAttrName);

            _eAttributeValue.AppendChild(_eAttrValueNo);

            _eAttributeValue.AppendChild(_eAttrValue);

            _eAttributeValue.AppendChild(_eAttrDescription);

            _eAttributeValues.AppendChild(_eAttributeValue);
        }

        /// <summary>
        /// Skapa Extents-objektet med dess childs
        /// </summary>
        private void createExtents()
        {
            _eExtents = _doc.CreateElement("Extents");

            // There is one PointExtent per Extents in this class, since create calls this pair
            // once.
            _eExtentsPoint = _doc.CreateElement("PointExtent");
        }

        /// <summary>
        /// Skapa PointExtent-elementets childs
        /// </summary>
        private void createElementExtent()
        {
            _eExtentNo = _doc.CreateElement("ExtentNo");

            _eExtentLinkId = _doc.CreateElement("LinkId");
            
            _eExtentPosition = _doc.CreateElement("Position");
            
            _eExtentLateralPosition = _doc.CreateElement("LateralPosition");
            
            _eExtentLateralDist = _doc.CreateElement("LateralDist");
            
            _eExtentHeightPosition = _doc.CreateElement("HeightPosition");
            
            _eExtentVerticalDist = _doc.CreateElement("VerticalDist");
            
            _eExtentDirection = _doc.CreateElement("Direction");
            
            _eExtentLaneCode = _doc.CreateElement("LaneCode");
        }


        /// <summary>
        /// Koppla ihop elementExtents och PointExtent-elementet med dess childs
        /// </summary>
        private void appendExtents()
        {
            // As with attributes, the fixed append order defines the element order inside
            // PointExtent.
            _eExtentsPoint.AppendChild(_eExtentNo);

            _eExtentsPoint.AppendChild(_eExtentLinkId);

            _eExtentsPoint.AppendChild(_eExtentPosition);
            
            _eExtentsPoint.AppendChild(_eExtentLateralPosition);
            
            _eExtentsPoint.AppendChild(_eExtentLateralDist);
            
            _eExtentsPoint.AppendChild(_eExtentHeightPosition);
            
            _eExtentsPoint.AppendChild(_eExtentVerticalDist);
            
            _eExtentsPoint.AppendChild(_eExtentDirection);

            _eExtentsPoint.AppendChild(_eExtentLaneCode);

            _eExtents.AppendChild(_eExtentsPoint);
        }

        /// <summary>
        /// Identifiera status
        /// 
        /// Status (‘D’=I Drift, ‘A’=Avstängd, ‘F’=Felanmäld, ‘L’=Långtidsavstängd, ‘P’=Planerad, ‘B’=Borttagen, ‘K’=KortAvst, ‘M’=MyntAvst)
        /// </summary>
        /// <param name="sValueStatus">värdet(statusen)</param>
        private string identifyStatus(string sValueStatus)
        {
            // Any code other than the eight listed letters, including a lowercase one, is returned
            // unchanged. For example "D" becomes "I Drift" while "X" stays "X".
            string sStatus = sValueStatus;

            // The checks are separate ifs, not else-ifs, but the letters are distinct, so at most
            // one assignment runs.
            if (sValueStatus == "D")
            {
                sStatus = "I Drift";
            }

            if (sValueStatus == "A")
            {
                sStatus = "Avstängd";
            }

            if (sValueStatus == "F")
            {
                sStatus = "Felanmäld";
            }

            if (sValueStatus == "L")
            {
                sStatus = "Långtidsavstängd";
            }

            if (sValueStatus == "P")
            {
                sStatus = "Planerad";
            }

            if (sValueStatus == "B")
            {
                sStatus = "Borttagen";
            }

            if (sValueStatus == "K")
            {
                sStatus = "KortAvst";
            }

            if (sValueStatus == "M")
            {
                sStatus = "MyntAvst";
            }

            return sStatus;
        } // end of identifyStatus

        /// <summary>
        /// Skapa XML-string för Create-transaktionen
        /// </summary>
        /// <param name="sFeatureTypeName">Definiera klassen som använder webbtjänsten</param>
        /// <param name="sValueMontPaNr">montagenummer, värde</param>
        /// <param name="sValueStatus">vilken status, värde</param>
        /// <param name="sValueAdress">gatuadress, värde</param>
        /// <param name="sValueKort">kortautomat, värde</param>
        /// <param name="sValueMynt">myntautomat, värde</param>
        /// <param name="sValueMulti">multiautomat, värde</param>
        /// <param name="sValueAngra">angrabutton, värde</param>
        /// <param name="sValueMyntslag">användda myntslag, värde</param>        
        public string create(string sObjectId, string sFeatureTypeName, string sValidFrom, string sValueMontPaNr,
            string sValueStatus, string sValueAdress, bool bFlagAutomatNr, string sValueKort, string sValueMynt,
            string sValueMulti, string sValueBoende, string sValueAngra, string sValueMyntslag,
            string sExtentLinkId, string sExtentPosition, string sExtentLateralPosition, string sExtentLateralDist)
        {
            // Order matters: the document must exist before anything is created, and the
            // declaration is appended before the root so it is written first.
            createDocument();

            createDeclaration();

            createElementRoot();

            // The header children are appended in this order and appear in the output in the same
            // order: ObjectId, VersionId, FeatureTypeName, FeatureTypeObjectId,
            // FeatureTypeVersionId, ValidFrom.
            XmlElement element = _doc.CreateElement("ObjectId");
            element.InnerText = sObjectId;
            _eRoot.AppendChild(element);

            // VersionId is always "1", and both feature-type ids are always "0", whatever the
            // caller passes.
            element = _doc.CreateElement("VersionId");
            element.InnerText = "1";
            _eRoot.AppendChild(element);

            element = _doc.CreateElement("FeatureTypeName");
            element.InnerText = sFeatureTypeName;
            _eRoot.AppendChild(element);

            element = _doc.CreateElement("FeatureTypeObjectId");
            element.InnerText = "0";
            _eRoot.AppendChild(element);

            element = _doc.CreateElement("FeatureTypeVersionId");
            element.InnerText = "0";
            _eRoot.AppendChild(element);

            element = _doc.CreateElement("ValidFrom");
            element.InnerText = sValidFrom;
            _eRoot.AppendChild(element);

            createAttributes();
            
            createElementAttr();
            // Every entry uses "1" for both AttributeNo and AttributeValueNo, so entries differ
            // only by AttributeName and Value.
            _eAttrNo.InnerText = "1";
            _eAttrName.InnerText = "Montagenummer";
            _eAttrValueNo.InnerText = "1";            
            _eAttrValue.InnerText = sValueMontPaNr;
            appendAttributes();

            createElementAttr();
            _eAttrNo.InnerText = "1";
            _eAttrName.InnerText = "Status";
            _eAttrValueNo.InnerText = "1";
            // Status is the only attribute translated before output, from a one-letter code to its
            // word through identifyStatus.
            _eAttrValue.InnerText = identifyStatus(sValueStatus);
            appendAttributes();

            createElementAttr();
            _eAttrNo.InnerText = "1";
            _eAttrName.InnerText = "Adressbeskrivning";
            _eAttrValueNo.InnerText = "1";
            _eAttrValue.InnerText = sValueAdress;
            appendAttributes();

            // With the flag set there are four AttributeValue entries, and without it there are
            // three. The card, coin, multi, undo and coin-type arguments are not written into the
            // document.
            if (bFlagAutomatNr) {
                createElementAttr();
                _eAttrNo.InnerText = "1";
                _eAttrName.InnerText = "Boendeknapp";
                _eAttrValueNo.InnerText = "1";
                _eAttrValue.InnerText = sValueBoende;
                appendAttributes();
            }

            // The attributes container is attached only after all entries are in it, so it follows
            // ValidFrom in the root.
            _eRoot.AppendChild(_eAttributeValues);

            createExtents();

            createElementExtent();
            // Only link id, position, lateral position and lateral distance come from the caller.
            // The other extent fields are fixed literals written as given.
            _eExtentNo.InnerText = "1";
            _eExtentLinkId.InnerText = sExtentLinkId;
            _eExtentPosition.InnerText = sExtentPosition;
            _eExtentLateralPosition.InnerText = sExtentLateralPosition;
            _eExtentLateralDist.InnerText = sExtentLateralDist;
            _eExtentHeightPosition.InnerText = "0";
            _eExtentVerticalDist.InnerText = "0";
            _eExtentDirection.InnerText = "2";
            _eExtentLaneCode.InnerText = "99";
            appendExtents();

            _eRoot.AppendChild(_eExtents);

            // Geometries is always written as an empty element.
            XmlElement eGeometries = _doc.CreateElement("Geometries");
            _eRoot.AppendChild(eGeometries);

            // The root is attached last, after the declaration, so the serialized output has the
            // declaration first and the root after it.
            _doc.AppendChild(_eRoot);

            // The first Replace turns the declaration into <?xml version="1.0" encoding="UTF-8"?>.
            // The second removes the xmlns="" marks on the root's children, so in the text they
            // inherit the root's default namespace.
            return _doc.OuterXml.Replace(" standalone=\"yes\"", string.Empty).Replace(" xmlns=\"\"", string.Empty);
        } // end of create




        /// <summary>
        /// Skapa XML-string för Create-transaktionen
        /// </summary>
        /// <param name="sFeatureTypeName">Definiera klassen som använder webbtjänsten</param>
        /// <param name="sValueMontPaNr">montagenummer, värde</param>
        /// <param name="sValueStatus">vilken status, värde</param>
        /// <param name="sValueAdress">gatuadress, värde</param>
        /// <param name="sValueKort">kortautomat, värde</param>
        /// <param name="sValueMynt">myntautomat, värde</param>
        /// <param name="sValueMulti">multiautomat, värde</param>
        /// <param name="sValueAngra">angrabutton, värde</param>
        /// <param name="sValueMyntslag">användda myntslag, värde</param>        
        public string create(string sFeatureTypeName, string sValidFrom, string sValueMontPaNr,
            string sValueStatus, string sValueAdress, bool bFlagAutomatNr, string sValueKort, string sValueMynt,
            string sValueMulti, string sValueBoende, string sValueAngra, string sValueMyntslag,
            string sExtentLinkId, string sExtentPosition, string sExtentLateralPosition, string sExtentLateralDist)
        {
            // Delegates to the fuller overload with "-1" as the object id and passes every other
            // argument through in the same order.
            return create("-1", sFeatureTypeName, sValidFrom, sValueMontPaNr, sValueStatus, sValueAdress, bFlagAutomatNr, sValueKort, sValueMynt,
            sValueMulti, sValueBoende, sValueAngra, sValueMyntslag,            
            sExtentLinkId, sExtentPosition, sExtentLateralPosition, sExtentLateralDist);           
        } // end of create
    }
}
