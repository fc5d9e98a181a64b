namespace ZenneFen.ServiceReferenceLv {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.ellatra.se/LvWS/", ConfigurationName="ServiceReferenceLv.LvWSSoap")]
    public interface LvWSSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/CountAttributeValuesForAttribute", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode CountAttributeValuesForAttribute(int session, string featureTypeName, string attributeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/CountFeaturesForFeatureType", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode CountFeaturesForFeatureType(
                    int session, 
                    string featureTypeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/CreateFeature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode CreateFeature(
                    int session, 
                    string feature, 
                    bool includeWktForExtents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/ExecuteQaTest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode ExecuteQaTest(
                    int session, 
                    int testId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/ExecuteQaTestRound", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode ExecuteQaTestRound(int session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/FilterFeatureIdsByDistricts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode FilterFeatureIdsByDistricts(
                    int session, 
                    string featureIds, 
                    string districtIds, 
                    int featureTypeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/FilterLinkIdsByDistricts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode FilterLinkIdsByDistricts(
                    int session, 
                    string linkIds, 
                    string districtIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetAddresses", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetAddresses(
                    int session, 
                    string municipalityPattern, 
                    string streetNamePattern, 
                    string streetNumPattern, 
                    string postalCodePattern, 
                    string postalAreaPattern, 
                    int includeAddressConnectionsForTrafficTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetChangesForJobs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetChangesForJobs(
                    int session, 
                    string jobIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetConnectedLinks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetConnectedLinks(
                    int session, 
                    int trafficTypes, 
                    int linkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetDataCatalog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetDataCatalog(
                    int session, 
                    string featureTypeIds, 
                    bool includeAttributeTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetDistricts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetDistricts(
                    int session, 
                    int divisionId, 
                    bool includeWkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetDistrictsForGeometry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetDistrictsForGeometry(
                    int session, 
                    string wkt, 
                    int divisionId, 
                    bool includeWkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetDivisions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetDivisions(
                    int session, 
                    int scopeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetDomainValues", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetDomainValues(int session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetFeatureChanges", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetFeatureChanges(
                    int session, 
                    string featureTypes, 
                    string changedSince);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetFeatureList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetFeatureList(
                    int session, 
                    string objectIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetFeatureListForLinks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetFeatureListForLinks(
                    int session, 
                    string linkIds, 
                    string featureTypeIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetFeatureListForSearchConditions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetFeatureListForSearchConditions(
                    int session, 
                    string searchConditionsXmlString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetFeatures", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetFeatures(
                    int session, 
                    string objectIds, 
                    bool includeWktForExtents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetIntersectingStreets", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetIntersectingStreets(
                    int session, 
                    string streetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetIntersections", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetIntersections(
                    int session, 
                    string streetNameOne, 
                    string streetNameTwo, 
                    int trafficTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetJobs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetJobs(
                    int session, 
                    string jobIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetJobsForSearchConditions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetJobsForSearchConditions(
                    int session, 
                    int jobType, 
                    int jobStatus, 
                    string owner, 
                    int jobClient, 
                    long fromDate, 
                    long toDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetLatestQaTestRounds", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetLatestQaTestRounds(
                    int session, 
                    int count, 
                    int maxRoundId, 
                    bool includeRunning);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetLinkChanges", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetLinkChanges(
                    int session, 
                    string changedSince);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetLinks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetLinks(
                    int session, 
                    string linkIds, 
                    bool includeWkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetLinksForSearchConditions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetLinksForSearchConditions(
                    int session, 
                    string searchConditionsXmlString, 
                    bool includeWkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetLinksForStreetName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetLinksForStreetName(
                    int session, 
                    int trafficTypes, 
                    int maxNrOfResults, 
                    string streetNamePattern, 
                    bool includeWkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetNearestAddresses", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetNearestAddresses(
                    int session, 
                    double easting, 
                    double northing, 
                    double maxDistance, 
                    int maxNrOfResults, 
                    string streetNamePattern, 
                    int includeAddressConnectionsForTrafficTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetNearestFeatureList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetNearestFeatureList(
                    int session, 
                    double easting, 
                    double northing, 
                    double maxDistance, 
                    int maxNrOfResults, 
                    string featureTypeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetNearestLinks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetNearestLinks(
                    int session, 
                    double easting, 
                    double northing, 
                    int trafficTypes, 
                    double maxDistance, 
                    int maxNrOfResults, 
                    string streetNamePattern, 
                    bool includeWkt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetPlaceList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetPlaceList(
                    int session, 
                    string searchString, 
                    ulong searchFor);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetPlaces", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetPlaces(
                    int session, 
                    string searchString, 
                    ulong searchFor);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetScopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetScopes(int session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetSessionStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetSessionStatus(int session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetStreetNames", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetStreetNames(
                    int session, 
                    string streetNamePattern, 
                    string optionalMunicipality, 
                    string optionalPostalArea, 
                    string optionalPostalCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetStreetNamesWithinLevenshteinDistance", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetStreetNamesWithinLevenshteinDistance(
                    int session, 
                    string streetName, 
                    int maxDistance, 
                    string optionalMunicipality, 
                    string optionalPostalArea, 
                    string optionalPostalCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/GetSupportedSpatialReferenceSystems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode GetSupportedSpatialReferenceSystems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/HasPermission", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode HasPermission(
                    int session, 
                    string operationName, 
                    string objectTypeName, 
                    string templateOperation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/KeepSessionAlive", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode KeepSessionAlive(int session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/Login", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode Login(
                    string userName, 
                    string password, 
                    int scopeId, 
                    int srid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/PingDB", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode PingDB();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/PingLV", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode PingLV();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/ProjectPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode ProjectPoint(
                    int session, 
                    double easting, 
                    double northing, 
                    int linkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/ProjectSurface", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode ProjectSurface(
                    int session, 
                    string polygonWkt, 
                    string surfaceProjectionMethod, 
                    int trafficTypes, 
                    int bufferDistance, 
                    double minLineProjectionLength, 
                    string linkIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/RemoveFeatures", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode RemoveFeatures(
                    int session, 
                    string featureVersions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/TransformGeometry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode TransformGeometry(
                    int session, 
                    string wkt, 
                    int fromSrid, 
                    int toSrid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/TranslateLvToNvdb", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode TranslateLvToNvdb(
                    int session, 
                    string objectIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/TranslateNvdbToLv", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode TranslateNvdbToLv(
                    int session, 
                    string nvdbIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/UpdateAttributeValuesForFeatures", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateAttributeValuesForFeatures(
                    int session, 
                    string attributeValuesForFeatureIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/UpdateFeature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode UpdateFeature(
                    int session, 
                    string feature, 
                    bool includeWktForExtents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ellatra.se/LvWS/Version", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode Version();
    }
}
