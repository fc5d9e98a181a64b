namespace ZenneFen.ServiceReferenceLv
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LvWSSoapClient : System.ServiceModel.ClientBase<LvWSSoap>, LvWSSoap
    {
        
        public LvWSSoapClient() {
        }
        
        public LvWSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LvWSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LvWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LvWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Xml.XmlNode CountAttributeValuesForAttribute(int session, string featureTypeName, string attributeName) {
            return base.Channel.CountAttributeValuesForAttribute(session, featureTypeName, attributeName);
        }
        
        public System.Xml.XmlNode CountFeaturesForFeatureType(int session, string featureTypeName) {
            return base.Channel.CountFeaturesForFeatureType(session, featureTypeName);
        }
        
        public System.Xml.XmlNode CreateFeature(int session, string feature, bool includeWktForExtents) {
            return base.Channel.CreateFeature(session, feature, includeWktForExtents);
        }
        
        public System.Xml.XmlNode ExecuteQaTest(int session, int testId) {
            return base.Channel.ExecuteQaTest(session, testId);
        }
        
        public System.Xml.XmlNode ExecuteQaTestRound(int session) {
            return base.Channel.ExecuteQaTestRound(session);
        }
        
        public System.Xml.XmlNode FilterFeatureIdsByDistricts(int session, string featureIds, string districtIds, int featureTypeId) {
            return base.Channel.FilterFeatureIdsByDistricts(session, featureIds, districtIds, featureTypeId);
        }
        
        public System.Xml.XmlNode FilterLinkIdsByDistricts(int session, string linkIds, string districtIds) {
            return base.Channel.FilterLinkIdsByDistricts(session, linkIds, districtIds);
        }
        
        public System.Xml.XmlNode GetAddresses(int session, string municipalityPattern, string streetNamePattern, string streetNumPattern, string postalCodePattern, string postalAreaPattern, int includeAddressConnectionsForTrafficTypes) {
            return base.Channel.GetAddresses(session, municipalityPattern, streetNamePattern, streetNumPattern, postalCodePattern, postalAreaPattern, includeAddressConnectionsForTrafficTypes);
        }
        
        public System.Xml.XmlNode GetChangesForJobs(int session, string jobIds) {
            return base.Channel.GetChangesForJobs(session, jobIds);
        }
        
        public System.Xml.XmlNode GetConnectedLinks(int session, int trafficTypes, int linkId) {
            return base.Channel.GetConnectedLinks(session, trafficTypes, linkId);
        }
        
        public System.Xml.XmlNode GetDataCatalog(int session, string featureTypeIds, bool includeAttributeTypes) {
            return base.Channel.GetDataCatalog(session, featureTypeIds, includeAttributeTypes);
        }
        
        public System.Xml.XmlNode GetDistricts(int session, int divisionId, bool includeWkt) {
            return base.Channel.GetDistricts(session, divisionId, includeWkt);
        }
        
        public System.Xml.XmlNode GetDistrictsForGeometry(int session, string wkt, int divisionId, bool includeWkt) {
            return base.Channel.GetDistrictsForGeometry(session, wkt, divisionId, includeWkt);
        }
        
        public System.Xml.XmlNode GetDivisions(int session, int scopeId) {
            return base.Channel.GetDivisions(session, scopeId);
        }
        
        public System.Xml.XmlNode GetDomainValues(int session) {
            return base.Channel.GetDomainValues(session);
        }
        
        public System.Xml.XmlNode GetFeatureChanges(int session, string featureTypes, string changedSince) {
            return base.Channel.GetFeatureChanges(session, featureTypes, changedSince);
        }
        
        public System.Xml.XmlNode GetFeatureList(int session, string objectIds) {
            return base.Channel.GetFeatureList(session, objectIds);
        }
        
        public System.Xml.XmlNode GetFeatureListForLinks(int session, string linkIds, string featureTypeIds) {
            return base.Channel.GetFeatureListForLinks(session, linkIds, featureTypeIds);
        }
        
        public System.Xml.XmlNode GetFeatureListForSearchConditions(int session, string searchConditionsXmlString) {
            return base.Channel.GetFeatureListForSearchConditions(session, searchConditionsXmlString);
        }
        
        public System.Xml.XmlNode GetFeatures(int session, string objectIds, bool includeWktForExtents) {
            return base.Channel.GetFeatures(session, objectIds, includeWktForExtents);
        }
        
        public System.Xml.XmlNode GetIntersectingStreets(int session, string streetName) {
            return base.Channel.GetIntersectingStreets(session, streetName);
        }
        
        public System.Xml.XmlNode GetIntersections(int session, string streetNameOne, string streetNameTwo, int trafficTypes) {
            return base.Channel.GetIntersections(session, streetNameOne, streetNameTwo, trafficTypes);
        }
        
        public System.Xml.XmlNode GetJobs(int session, string jobIds) {
            return base.Channel.GetJobs(session, jobIds);
        }
        
        public System.Xml.XmlNode GetJobsForSearchConditions(int session, int jobType, int jobStatus, string owner, int jobClient, long fromDate, long toDate) {
            return base.Channel.GetJobsForSearchConditions(session, jobType, jobStatus, owner, jobClient, fromDate, toDate);
        }
        
        public System.Xml.XmlNode GetLatestQaTestRounds(int session, int count, int maxRoundId, bool includeRunning) {
            return base.Channel.GetLatestQaTestRounds(session, count, maxRoundId, includeRunning);
        }
        
        public System.Xml.XmlNode GetLinkChanges(int session, string changedSince) {
            return base.Channel.GetLinkChanges(session, changedSince);
        }
        
        public System.Xml.XmlNode GetLinks(int session, string linkIds, bool includeWkt) {
            return base.Channel.GetLinks(session, linkIds, includeWkt);
        }
        
        public System.Xml.XmlNode GetLinksForSearchConditions(int session, string searchConditionsXmlString, bool includeWkt) {
            return base.Channel.GetLinksForSearchConditions(session, searchConditionsXmlString, includeWkt);
        }
        
        public System.Xml.XmlNode GetLinksForStreetName(int session, int trafficTypes, int maxNrOfResults, string streetNamePattern, bool includeWkt) {
            return base.Channel.GetLinksForStreetName(session, trafficTypes, maxNrOfResults, streetNamePattern, includeWkt);
        }
        
        public System.Xml.XmlNode GetNearestAddresses(int session, double easting, double northing, double maxDistance, int maxNrOfResults, string streetNamePattern, int includeAddressConnectionsForTrafficTypes) {
            return base.Channel.GetNearestAddresses(session, easting, northing, maxDistance, maxNrOfResults, streetNamePattern, includeAddressConnectionsForTrafficTypes);
        }
        
        public System.Xml.XmlNode GetNearestFeatureList(int session, double easting, double northing, double maxDistance, int maxNrOfResults, string featureTypeName) {
            return base.Channel.GetNearestFeatureList(session, easting, northing, maxDistance, maxNrOfResults, featureTypeName);
        }
        
        public System.Xml.XmlNode GetNearestLinks(int session, double easting, double northing, int trafficTypes, double maxDistance, int maxNrOfResults, string streetNamePattern, bool includeWkt) {
            return base.Channel.GetNearestLinks(session, easting, northing, trafficTypes, maxDistance, maxNrOfResults, streetNamePattern, includeWkt);
        }
        
        public System.Xml.XmlNode GetPlaceList(int session, string searchString, ulong searchFor) {
            return base.Channel.GetPlaceList(session, searchString, searchFor);
        }
        
        public System.Xml.XmlNode GetPlaces(int session, string searchString, ulong searchFor) {
            return base.Channel.GetPlaces(session, searchString, searchFor);
        }
        
        public System.Xml.XmlNode GetScopes(int session) {
            return base.Channel.GetScopes(session);
        }
        
        public System.Xml.XmlNode GetSessionStatus(int session) {
            return base.Channel.GetSessionStatus(session);
        }
        
        public System.Xml.XmlNode GetStreetNames(int session, string streetNamePattern, string optionalMunicipality, string optionalPostalArea, string optionalPostalCode) {
            return base.Channel.GetStreetNames(session, streetNamePattern, optionalMunicipality, optionalPostalArea, optionalPostalCode);
        }
        
        public System.Xml.XmlNode GetStreetNamesWithinLevenshteinDistance(int session, string streetName, int maxDistance, string optionalMunicipality, string optionalPostalArea, string optionalPostalCode) {
            return base.Channel.GetStreetNamesWithinLevenshteinDistance(session, streetName, maxDistance, optionalMunicipality, optionalPostalArea, optionalPostalCode);
        }
        
        public System.Xml.XmlNode GetSupportedSpatialReferenceSystems() {
            return base.Channel.GetSupportedSpatialReferenceSystems();
        }
        
        public System.Xml.XmlNode HasPermission(int session, string operationName, string objectTypeName, string templateOperation) {
            return base.Channel.HasPermission(session, operationName, objectTypeName, templateOperation);
        }
        
        public System.Xml.XmlNode KeepSessionAlive(int session) {
            return base.Channel.KeepSessionAlive(session);
        }
        
        public System.Xml.XmlNode Login(string userName, string password, int scopeId, int srid) {
            return base.Channel.Login(userName, password, scopeId, srid);
        }
        
        public System.Xml.XmlNode PingDB() {
            return base.Channel.PingDB();
        }
        
        public System.Xml.XmlNode PingLV() {
            return base.Channel.PingLV();
        }
        
        public System.Xml.XmlNode ProjectPoint(int session, double easting, double northing, int linkId) {
            return base.Channel.ProjectPoint(session, easting, northing, linkId);
        }
        
        public System.Xml.XmlNode ProjectSurface(int session, string polygonWkt, string surfaceProjectionMethod, int trafficTypes, int bufferDistance, double minLineProjectionLength, string linkIds) {
            return base.Channel.ProjectSurface(session, polygonWkt, surfaceProjectionMethod, trafficTypes, bufferDistance, minLineProjectionLength, linkIds);
        }
        
        public System.Xml.XmlNode RemoveFeatures(int session, string featureVersions) {
            return base.Channel.RemoveFeatures(session, featureVersions);
        }
        
        public System.Xml.XmlNode TransformGeometry(int session, string wkt, int fromSrid, int toSrid) {
            return base.Channel.TransformGeometry(session, wkt, fromSrid, toSrid);
        }
        
        public System.Xml.XmlNode TranslateLvToNvdb(int session, string objectIds) {
            return base.Channel.TranslateLvToNvdb(session, objectIds);
        }
        
        public System.Xml.XmlNode TranslateNvdbToLv(int session, string nvdbIds) {
            return base.Channel.TranslateNvdbToLv(session, nvdbIds);
        }
        
        public System.Xml.XmlNode UpdateAttributeValuesForFeatures(int session, string attributeValuesForFeatureIds) {
            return base.Channel.UpdateAttributeValuesForFeatures(session, attributeValuesForFeatureIds);
        }
        
        public System.Xml.XmlNode UpdateFeature(int session, string feature, bool includeWktForExtents) {
            return base.Channel.UpdateFeature(session, feature, includeWktForExtents);
        }
        
        public System.Xml.XmlNode Version() {
            return base.Channel.Version();
        }
    }
}
