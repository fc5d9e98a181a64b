/*
 * Wraps a LibWs session behind string-based create, update, delete and lookup calls. LibWs and
 * XML-building failures become a message in the shared Status rather than an exception. The
 * constructor only stores the connection settings, and login builds the LibWs instance that every
 * other method uses, so login must succeed first. create and update follow the same chain: parse
 * the coordinates, find the nearest link, project the point onto the first link, build XML with
 * WsXML and send it. After each LibWs call the method checks _lvws.isError() and then an empty
 * result, and returns an empty list, null or false with Status.Error set.
 */
using System;
using System.Collections.Generic;
using ZenneFen;

namespace SyriLix
{
    public class LibLv
    {
        /// <summary>
        /// Connection settings kept from the constructor; together with the three below they are
        /// handed to a new LibWs on each login.
        /// </summary>
        private String _LvRemoteAddress;
        private String _LvUsername;
        private String _LvPassword;
        private Int32  _LvScopeId;
        /// <summary>
        /// Null until login runs, and every public method other than login dereferences it, so
        /// calling them before login throws NullReferenceException.
        /// </summary>
        private LibWs _lvws;
        /// <summary>
        /// Shared error holder: each public method clears Error on entry and sets it on failure, so
        /// it only ever describes the latest call.
        /// </summary>
        private RefStatus _status;
        private WsXML _xml;

        /********************************************************************************************/
        public LibLv(String LvRemoteAddress, String LvUsername, 
                     String LvPassword, Int32 LvScopeId)
        {
            _LvRemoteAddress = LvRemoteAddress;
            _LvUsername = LvUsername;
            _LvPassword = LvPassword;
            _LvScopeId = LvScopeId;

            _xml = new WsXML();
            _status = new RefStatus();
            Status.Error = null;
        }

        /********************************************************************************************/
        public RefStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        /********************************************************************************************/
        public bool isError()
        {
            // Reads whichever RefStatus is assigned at the moment, including one a caller put in
            // through the Status setter.
            return _status.isError();
        }

        /********************************************************************************************/
        public String Error
        {
            get
            {
                return _status.Error;
            }
        }

        /********************************************************************************************/
        public Boolean login()
        {
            // Clearing first means that an earlier failure does not survive a successful login.
            Status.Error = null;

            // Login
            _lvws = new LibWs(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Each login replaces any earlier LibWs instance. Its Status is checked right after
            // construction, and its message is copied into ours with a prefix.
            if (_lvws.isError())
            {
                Status.Error = "LV Misslyckad inloggning: " + _lvws.Status.Error;
                return false;
            }

            return true;
        }


       /******************************************************************
        * LV create från Selravex
        * 
        * Skapa LV-objekt och koppla det till närliggande länk till Selravex upplägg parkeringsautomat
        ******************************************************************/

        public  List<System.Int32> create(
            String sEasting, String sNorthing, String sFeatureTypeName, 
            String sReg, String sMontPaNr, String sStatus, String sAdress, Boolean bAutomatNr,
            String sKort, String sMynt, String sMulti, String sBoende, String sAngra, String sMyntslag)
        {
            // Returnera en tom lista vid felmeddelande
            List<int> featureIdsErr = new List<int>();
            // Every failure path below returns the empty featureIdsErr list and never null. A
            // caller can tell failure from success only through isError() or an empty Count.
            Status.Error = null;

            // Hämta närmast liggande länk
            List<System.Int32> linkIds = _lvws.getNearestLinks(Convert.ToDouble(sEasting), Convert.ToDouble(sNorthing));
            if (_lvws.isError())
            {
                Status.Error = "LV Hittar ej länk (inom 100 m): " + _lvws.Status.Error;
                return featureIdsErr;
            }
            // An empty list without a LibWs error is still a failure here, because the feature
            // needs a link to attach to.
            if (linkIds.Count == 0)
            {
                Status.Error = "LV Hittar inte en länk (inom 100 m) att koppla LV-objektet till";
                return featureIdsErr;
            } 
            // Only linkIds[0] is used, both as the link id text for the XML and for the projection
            // below; any further ids are ignored.
            String linkIdStr = linkIds[0].ToString();

            // Få fram position till länken
            List<WsProjectPoint> projectPointer = _lvws.getProjectPoint(Convert.ToDouble(sEasting), Convert.ToDouble(sNorthing), linkIds[0]);
            if (_lvws.isError())
            {
                Status.Error = "LV  Misslyckade få fram position till länken: " + _lvws.Status.Error;
                return featureIdsErr;
            }
            // The projection must return at least one point. Only projectPointer[0]'s position,
            // lateral position and lateral distance go into the XML.
            if (projectPointer.Count == 0)
            {
                Status.Error = "LV Misslyckade få fram position till länken";
                return featureIdsErr;
            } 


            // Skapa XML
            String xml = null;
            // Only the XML building is wrapped in try/catch; the LibWs calls are checked through
            // their Status instead.
            try
            {
                xml = _xml.create(sFeatureTypeName, sReg,sMontPaNr, sStatus, sAdress, 
                                  bAutomatNr, sKort, sMynt, sMulti, sBoende, sAngra, sMyntslag, 
                                  linkIdStr, projectPointer[0].sPosition, 
                                  projectPointer[0].sLateralPosition, projectPointer[0].sLateralDist);
                // The full XML goes to SyriLixDebug.log when SysLog.Debug is true.
                SysLog.debug("LibLv::create", xml);
            }
            catch (Exception e)
            {
                Status.Error = "LV Misslyckades att skapa XML: " + e.Message;
                return featureIdsErr;
            }

            // Skapa feature objekt
            List<System.Int32> featureIds = _lvws.createFeature(xml);
            // The XML is appended to the error text, so the message shows the exact request that
            // was sent.
            if (_lvws.isError())
            {
                Status.Error = "LV Misslyckades att skapa LV-objektet: " + _lvws.Status.Error + " XML: " + xml;
                return featureIdsErr;
            }
            // A call that raises no error but returns no ids also counts as a failure.
            if (featureIds.Count == 0)
            {
                Status.Error = "LV Misslyckades att skapa LV-objektet: " + xml;
                return featureIdsErr;
            } 

            // OK
            return featureIds;
        }

       /******************************************************************
        * LV update från Selravex
        * 
        * Uppdatera LV-objekt och koppla det till närliggande länk till Selravex upplägg parkeringsautomat
        ******************************************************************/

        public List<System.Int32>
        update(String sObjectId, String sEasting, String sNorthing, String sFeatureTypeName,
               String sReg, String sMontPaNr, String sStatus, String sAdress, Boolean bAutomatNr,
               String sKort, String sMynt, String sMulti, String sBoende, String sAngra, String sMyntslag)
        {
            // Returnera en tom lista vid felmeddelande
            List<int> featureIdsErr = new List<int>();
            // Same chain as create, preceded by a check that the target feature exists. It returns
            // the ids from updateFeature, or the empty list on any failure.
            Status.Error = null;

            // Sök efter feature objektet som ska uppdateras
            if (String.IsNullOrEmpty(sObjectId))
            {
                // An empty or null id stops the update before any LibWs call. The message names
                // sMontPaNr, since there is no id to report.
                Status.Error = "LV Hittar ej feature, parameter sObjectId är tom för sMontPaNr: " + sMontPaNr;
                return featureIdsErr;
            }

            // Only the count of this lookup is used: at least one match must exist before the link
            // lookup and XML steps run.
            List<int> objfeatureIds = _lvws.getFeatures(sObjectId);
            if (_lvws.isError())
            {
                Status.Error = "LV Hittar ej feature för sObjectId: " + sObjectId + ":" + _lvws.Status.Error;
                return featureIdsErr;
            }
            if (objfeatureIds.Count == 0)
            {
                Status.Error = "LV Hittar ej feature för sObjectId: " + sObjectId;
                return featureIdsErr;
            
            } 

            // Hämta närmast liggande länk
            List<System.Int32> linkIds = _lvws.getNearestLinks(Convert.ToDouble(sEasting), Convert.ToDouble(sNorthing));
            if (_lvws.isError())
            {
                Status.Error = "LV Hittar ej länk (inom 100 m): " + _lvws.Status.Error;
                return featureIdsErr;
            }
            if (linkIds.Count == 0)
            {
                Status.Error = "LV Hittar inte en länk (inom 100 m) att koppla LV-objektet till";
                return featureIdsErr;
            }
            String linkIdStr = linkIds[0].ToString();

            // Få fram position till länken
            List<WsProjectPoint> projectPointer = _lvws.getProjectPoint(Convert.ToDouble(sEasting), Convert.ToDouble(sNorthing), linkIds[0]);
            if (_lvws.isError())
            {
                Status.Error = "LV  Misslyckade få fram position till länken: " + _lvws.Status.Error;
                return featureIdsErr;
            }
            if (projectPointer.Count == 0)
            {
                Status.Error = "LV Misslyckade få fram position till länken";
                return featureIdsErr;
            }


            // Skapa XML 
            String xml = null;
            try
            {
                // This WsXML.create overload takes sObjectId as an extra first argument; the
                // remaining arguments match the create call.
                xml = _xml.create(sObjectId, sFeatureTypeName, sReg, sMontPaNr, sStatus, sAdress,
                                  bAutomatNr, sKort, sMynt, sMulti, sBoende, sAngra, sMyntslag,
                                  linkIdStr, projectPointer[0].sPosition,
                                  projectPointer[0].sLateralPosition, projectPointer[0].sLateralDist);
                SysLog.debug("LibLv::update", xml);

            }
            catch (Exception e)
            {
                Status.Error = "LV Misslyckades att skapa XML: " + e.Message;
                return featureIdsErr;
            }

            // Uppdatera feature objekt
            List<System.Int32> featureIds = _lvws.updateFeature(xml);
            if (_lvws.isError())
            {
                Status.Error = "LV Misslyckades att uppdatera LV-objektet: " + _lvws.Status.Error + " XML: " + xml;
                return featureIdsErr;
            }
            if (featureIds.Count == 0)
            {
                Status.Error = "LV Misslyckades att uppdatera LV-objektet: " + xml;
                return featureIdsErr;
            } 

            return featureIds;
        }

        /******************************************************************
         * LV delete från Selravex
         * 
         * Radera LV-objekt
         ******************************************************************/

        public bool delete(String objectIdString)
        {
            // objectId stays 0 unless the conversion succeeds, and the catch returns before that 0
            // could be sent.
            int objectId=0;
            Status.Error = null;

            // Konvertera från string till int
            try
            {
                // Convert.ToInt32 returns 0 for a null string without throwing, so only
                // non-numeric or out-of-range text reaches the catch; for example "42" gives 42
                // and "abc" fails.
                objectId = Convert.ToInt32(objectIdString);
            }
            catch (Exception e)
            {
                Status.Error = "LV Kan ej konvertera string för deleted feature: " + objectIdString + ":" + e.Message;
                return false; 
            }

            // Radera objekt
            bool retDel = _lvws.removeFeature(objectId);
            // On a LibWs error the method returns false. Otherwise retDel is passed through, so
            // false with Error still null means removeFeature itself returned false.
            if (_lvws.isError())
            {
                Status.Error = "LV Kan ej radera deleted feature: " + Convert.ToString(objectId) + _lvws.Status.Error;
                return false;
            }
            return retDel;
        }

        /******************************************************************
         * LV getFeatureId från Selravex
         * 
         * Finn LV feature i LV för feature som redan finns
         ******************************************************************/

        public String getFeatureId(String featureTypeName, String montPaNr)
        {
            Status.Error = null;

            List<System.Int32> featureIds = _lvws.getFeatureIds(featureTypeName, montPaNr);
            if (_lvws.isError())
            {
                Status.Error = "LV Kan ej hämta feature id för featureTypeName: " + featureTypeName + ":montPaNr:" + montPaNr + ":" + _lvws.Status.Error;
                return null;
            }
            // No match is reported as an error, so callers can detect "not found" through
            // isError() as well as through the null result.
            if (featureIds.Count == 0)
            {
                Status.Error = "LV Hittar ej feature id för featureTypeName: " + featureTypeName + ":montPaNr:" + montPaNr;
                return null;
            }
            // With several matches only featureIds[0] is returned, converted to text. Both failure
            // paths return null rather than an empty string.
            return Convert.ToString(featureIds[0]);
        }

        /******************************************************************
         * LV getAllFeatureIds från Selravex
         * 
         * Returnerar en lista med alla feature ids
         ******************************************************************/

        public List<System.Int32> getAllFeatureIds()
        {
            Status.Error = null;

            List<System.Int32> featureIds = _lvws.getAllFeatureIds();
            if (_lvws.isError())
            {
                Status.Error = "LV Kan ej hämta feature ids:" + _lvws.Status.Error;
                return null;
            }
            // An empty result is reported as an error and returns null, so this method never hands
            // back an empty list.
            if (featureIds.Count == 0)
            {
                Status.Error = "LV Hittar ej feature ids";
                return null;
            }
            return featureIds;
        }

        /******************************************************************
         * getAddress från Selravex
         * 
         * Returnerar lv adress med östand norrkoordinat + längd och bredd grad
         ******************************************************************/

        public List<WsAddress> getAddress(String streetNamePattern, String streetNumPattern)
        {
            Status.Error = null;

            List<WsAddress> wsAddress = _lvws.getAddress(streetNamePattern, streetNumPattern);
            if (_lvws.isError())
            {
                Status.Error = "LV Kan ej hämta adress för streetNamePattern: " + streetNamePattern + ":streetNumPattern:" + streetNumPattern + ":" + _lvws.Status.Error;
                return null;
            }
            // Unlike the feature lookups, an empty list is returned as is without setting Error;
            // only a LibWs error yields null.
            return wsAddress;
        }

        /******************************************************************
         * getAddressLinks från Selravex
         * 
         * Returnerar lista med länkar för gatunamn
         ******************************************************************/

        public List<String> getAddressLinks(String streetNamePattern)
        {
            Status.Error = null;

            List<String> wsAddress = _lvws.getAddressLinks(streetNamePattern);
            if (_lvws.isError())
            {
                Status.Error = "LV Kan ej hämta adresslänk för streetNamePattern: " + streetNamePattern + ":" + _lvws.Status.Error;
                return null;
            }
            // Empty results pass through unchanged here too; null means a LibWs error.
            return wsAddress;
        }

        /******************************************************************
         * getAllStreetNames från Selravex
         * 
         * Returnerar alla gatunamn i LV
         ******************************************************************/

        public List<String> getAllStreetNames()
        {
            Status.Error = null;

            List<String> streetNames = _lvws.getAllStreetNames();
            if (_lvws.isError())
            {
                Status.Error = "LV Kan ej hämta alla gatunamn: " + _lvws.Status.Error;
                return null;
            }
            // Same pattern: null only on a LibWs error, otherwise LibWs's list as returned.
            return streetNames;
        }

    



    }
}
