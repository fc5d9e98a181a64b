using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SyriLix
{
    using ZenneFen;

    #region public class LibWs

    /// <summary>
    /// Wraps every remote call in the same pattern: clear the error, make the call, and turn any
    /// exception into Status.Error plus an empty or false result. Callers have to check isError()
    /// after each call, because an empty list on its own could also mean no match.
    /// </summary>
    public class LibWs
    {
        // Status.
        private RefStatus _status;

        private RefWs _refws;
         
        #region Constructor, Properties

        /// <summary>
        /// LibWs Constructor.
        /// </summary>
        public LibWs(string LvRemoteAddress, string LvUsername, string LvPassword, int LvScopeId)
        {
            // Status is set before RefWs is built, so a failing constructor still leaves a
            // readable error instead of a null Status. In that case _refws stays null, and every
            // later call fails with an exception that is caught and recorded as an error.
            try
            {
                Status = new RefStatus();
                Status.Error = null;
                _refws = new RefWs(LvRemoteAddress, LvUsername, LvPassword, LvScopeId);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
        }

        /// <summary>
        /// Status.
        /// </summary>
        public RefStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// The result reflects only the most recent call, because each API method clears the error
        /// when it starts.
        /// </summary>
        public bool isError()
        {
            return _status.isError();
        }
        public string Error
        {
            get { return _status.Error; }
        }

        #endregion
        #region api methods

        /// <summary>
        /// Create feature.
        /// </summary>
        /// <param name="sFeatureXML">XML containing features to create.</param>
        /// <returns>List with object id's of created features.</returns>
        public List<int> createFeature(string sFeatureXML)
        {
            try
            {
                // The error is cleared first so that an error left from an earlier call is not
                // reported against this one.
                Status.Error = null;
                return _refws.createFeature(sFeatureXML);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<int>();
        }

        /// <summary>
        /// Update feature.
        /// </summary>
        /// <param name="sFeatureXML">XML containing features to update.</param>
        /// <returns>List with object id's of updated features.</returns>
        public List<int> updateFeature(string sFeatureXML)
        {
            try
            {
                Status.Error = null;
                return _refws.updateFeature(sFeatureXML);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<int>();
        }
        /// <summary>
        /// Remove feature.
        /// </summary>
        /// <param name="objectId">objectId of feature to delete.</param>
        /// <returns>True = OK, False = ERROR.</returns>
        public bool removeFeature(int objectId)
        {
            try
            {
                Status.Error = null;
                return _refws.removeFeature(objectId);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            // Reached only when an exception was thrown. A false returned by the server comes back
            // through the try block and leaves Error null.
            return false;
        }
        /// <summary>
        /// Get features from object ids.
        /// </summary>
        /// <param name="objectIds">Strings with object id's separated by ';'</param>
        /// <returns>List with object id's returned from server or empty list if no match found.</returns>
        public List<int> getFeatures(string objectIds)
        {
            try
            {
                Status.Error = null;
                return _refws.getFeatures(objectIds);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<int>();
        }
        /// <summary>
        /// Get feature from featureTypeName and montPaNr.
        /// </summary>
        /// <param name="featureTypeName">Name of feature type.</param>
        /// <param name="montPaNr">Montage number.</param>
        /// <returns>List with object id's returned from server or empty list if no match found.</returns>
        public List<int> getFeatureIds(string featureTypeName, string montPaNr)
        {
            try
            {
                Status.Error = null;
                // The montage number is matched on this attribute of the feature type.
                string sAttributeName = "Montagenummer";        // Montage number attribute name.
                return _refws.getFeatureIds(featureTypeName, sAttributeName, montPaNr);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<int>();
        }
        /// <summary>
        /// Get all feature id's of the parking meter feature type.
        /// </summary>
        /// <returns>List with object id's returned from server or empty list if no match found.</returns>
        public List<int> getAllFeatureIds()
        {
            try
            {
                Status.Error = null;
                string sFeatureTypeName = "Parkeringsautomat";
                string sAttributeName = "Montagenummer";        // Montage number attribute name.
                // A null value is passed so that the XML is built without a specific montage
                // number, meaning every Parkeringsautomat feature is requested.
                string sAttributeValue = null;        // Montage number attribute value.
                string featureIdsXML = _refws.createFeatureIdsXML(sFeatureTypeName, sAttributeName, sAttributeValue);
                return _refws.getAllFeatureIds(featureIdsXML);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<int>();
        }
         /// <summary>
        /// Get nearest links from position.
        /// </summary>
        /// <param name="easting">Easting.</param>
        /// <param name="northing">Northing.</param>
        /// <returns>List with object id's returned from server or empty list if no link found.</returns>
        public List<int> getNearestLinks(double easting, double northing)
        {
            try
            {
                Status.Error = null;
                return _refws.getNearestLinks(easting, northing);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<int>();
        }
        /// <summary>
        /// Project point.
        /// </summary>
        /// <param name="easting">Easting.</param>
        /// <param name="northing">Northing.</param>
        /// <param name="linkId">Link id.</param>
        /// <returns>List with WsProjectPoint returned from server or empty list if link not found.</returns>
        public List<WsProjectPoint> getProjectPoint(double easting, double northing, int linkId)
        {
            try
            {
                Status.Error = null;
                return _refws.getProjectPoint(easting, northing, linkId);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<WsProjectPoint>();
        }

        /// <summary>
        /// Get address links.
        /// </summary>
        /// <param name="streetNamePattern">Search street name.</param>
        /// <returns>List with string returned from server.</returns>
        public List<string> getAddressLinks(string streetNamePattern)
        {
            try
            {
                Status.Error = null;
                return _refws.getAddressLinks(streetNamePattern);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<string>();
        }
        /// <summary>
        /// Get all street names.
        /// </summary>
        /// <returns>List with string returned from server.</returns>
        public List<string> getAllStreetNames()
        {
            try
            {
                Status.Error = null;
                return _refws.getAllStreetNames();
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<string>();
        }
        /// <summary>
        /// Get address.
        /// </summary>
        /// <param name="streetNamePattern">Search street name.</param>
        /// <param name="streetNumPattern">Search street number.</param>
        /// <returns>List with WsAddress returned from server.</returns>
        public List<WsAddress> getAddress(string streetNamePattern, string streetNumPattern)
        {
            try
            {
                Status.Error = null;
                return _refws.getAddress(streetNamePattern, streetNumPattern);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
            }
            return new List<WsAddress>();
        }
        #endregion
    }

    #endregion
}
