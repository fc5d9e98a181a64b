/*
 * Entry points for outside callers. The constructor reads the LV and Oracle settings from the
 * application config. Each public feature or lookup method builds a fresh AppLv from all seven
 * settings and hands it one request, and no AppLv is kept between calls. The Thread and non-Thread
 * variants differ only in the first boolean they pass to AppLv. dataUpdateFeature is the one
 * method that reads Oracle itself: it loads a PMONTAGE record through LibOra and feeds its fields
 * into updateFeature.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace SyriLix
{
    public class SyriLixMethods
    {
        /// <summary>
        /// LV settings, filled by getConfig and passed on to every new AppLv.
        /// </summary>
        private String _LvRemoteAddress;
        private String _LvUsername;
        private String _LvPassword;
        private Int32 _LvScopeId;

        /// <summary>
        /// Oracle settings, used both for AppLv and directly by the LibOra in dataUpdateFeature.
        /// </summary>
        private String _OraSource;
        private String _OraUsername;
        private String _OraPassword;

        /// <summary>
        /// Set in getConfig rather than read from the config file; every feature call passes this
        /// same type name.
        /// </summary>
        private String _sFeatureTypeName;

        /******************************************************************
         * Konstruktorn
         * 
         * Hämta alla parametrar från konfigurationsfilen
         ******************************************************************/

        public SyriLixMethods()
        {
            getConfig();

        }

        /******************************************************************
         * Metoden getConfig
         * 
         * Hämta alla parametrar från konfigurationsfilen
         ******************************************************************/

        private void getConfig() {
            // AppSettings.Get returns null for a missing key, so absent string settings stay null
            // without any error here.
            _LvRemoteAddress = ConfigurationManager.AppSettings.Get("LvRemoteAddress");
            _LvUsername = ConfigurationManager.AppSettings.Get("LvUsername");
            _LvPassword = ConfigurationManager.AppSettings.Get("LvPassword");
            // A missing key gives null, which Convert.ToInt32 turns into 0. Non-numeric text
            // throws FormatException, which escapes the constructor.
            _LvScopeId = Convert.ToInt32(ConfigurationManager.AppSettings.Get("LvScopeId"));

            _OraSource = ConfigurationManager.AppSettings.Get("OraSource");
            _OraUsername = ConfigurationManager.AppSettings.Get("OraUsername");
            _OraPassword = ConfigurationManager.AppSettings.Get("OraPassword");

            _sFeatureTypeName = "Parkeringsautomat";

        }


        /******************************************************************
        * Metoden setDebug:
        * 
        * Skriv ut massa debugloggmeddelanden
        * 
        ******************************************************************/

        public void setDebug(Boolean debug)
        {
            // Sets a static field, so the change applies to every instance and to all later
            // SysLog.debug calls in the process.
            SysLog.Debug = debug;
        }

        /******************************************************************
        * Metoden output:
        * 
        * Skriv ut logmeddelande till utdatafilen (SyriLix.log)
        * 
        ******************************************************************/

        public void output(String text)
        {
            // Every line written through this method carries the fixed program tag "Selravex".
            SysLog.output("Selravex", text);
        }

        /******************************************************************
         * Metoden getFeatureObjectId:
         * 
         * Hämta feature object id i LV
         * 
         ******************************************************************/

        public String getFeatureObjectId(String sMontPaNr)
        {
            // Logga in i LV
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId,
                                        _OraSource, _OraUsername, _OraPassword);
            return  lv.getFeatureObjectId(_sFeatureTypeName, sMontPaNr);
        }
        /******************************************************************
         * Metoden deleteFeatureThread:
         * 
         * Radera feature i LV och ta bort raden i PMONTAGE_LV
         * 
         ******************************************************************/

        public void deleteFeatureThread(String sMontPaNr)
        {
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId,
                                        _OraSource, _OraUsername, _OraPassword);
            // Hämta values
            RefParam param = lv.getFeatureDeleteParams(sMontPaNr);

            // deleteFeatureThread and deleteFeature differ only in this first argument: true here,
            // false there.
            lv.featureDelete(true, param);

        }

        public void deleteFeature(String sMontPaNr)
        {
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId,
                                        _OraSource, _OraUsername, _OraPassword);
            // Hämta values
            RefParam param = lv.getFeatureDeleteParams(sMontPaNr);

            lv.featureDelete(false, param);
        }

        /******************************************************************
         * Metoden createFeatureThread:
         * 
         * Skapa feature i LV
         * 
         ******************************************************************/

        public void createFeatureThread(
            String sEasting, String sNorthing, 
            String sReg, String sMontPaNr, String sStatus, String sAdress, Boolean bAutomatNr,
            String sKort, String sMynt, String sMulti, String sBoende, String sAngra, String sMyntslag)
        {

            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId,
                                        _OraSource, _OraUsername, _OraPassword);
            String delimiter = new System.Globalization.CultureInfo(
                System.Threading.Thread.CurrentThread.CurrentCulture.Name).NumberFormat.NumberDecimalSeparator;

            // Kolla koordinater
            String x = "152775";
            // x and y are the fallback easting and northing, used when the given coordinates are
            // both zero or cannot be handled.
            String y = "6579900";
            try
            {
                // Anpassa decimaltecknet
                if (delimiter == ",")
                {
                    // With ',' as separator "12.5" becomes "12,5"; with '.', the branch below
                    // turns "12,5" into "12.5". Any other separator leaves the text unchanged.
                    sEasting = sEasting.Replace(".", delimiter);
                    sNorthing = sNorthing.Replace(".", delimiter);
                }
                if (delimiter == ".")
                {
                    sEasting = sEasting.Replace(",", delimiter);
                    sNorthing = sNorthing.Replace(",", delimiter);
                }

                // The fallback applies only when both coordinates parse to zero; a single zero
                // coordinate is kept.
                if (Convert.ToDouble(sEasting) == 0 && Convert.ToDouble(sNorthing) == 0)
                {
                    // The fallback text is built with the same separator, so with ',' each value
                    // ends in ",0".
                    sEasting = x + delimiter + "0";
                    sNorthing = y + delimiter + "0";

                }
            }
            catch (Exception)
            {
                // A null coordinate, which makes Replace throw, or text that does not parse also
                // ends up with the fallback values.
                sEasting = x + delimiter + "0";
                sNorthing = y + delimiter + "0";
            }

            lv.featureCreate(true, sEasting, sNorthing, _sFeatureTypeName, sReg, sMontPaNr, sStatus, sAdress, bAutomatNr,
                             sKort, sMynt, sMulti, sBoende, sAngra, sMyntslag);

        }

        /// <summary>
        /// Passes the coordinates on unchanged, without the separator adjustment or fallback that
        /// createFeatureThread applies. true is the first AppLv argument, as in the other Thread
        /// methods.
        /// </summary>
        public void updateFeatureThread(
            String sObjectId, String sEasting, String sNorthing,
            String sReg, String sMontPaNr, String sStatus, String sAdress, Boolean bAutomatNr,
            String sKort, String sMynt, String sMulti, String sBoende, String sAngra, String sMyntslag)
        {

            // Logga in i LV
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId,
                                        _OraSource, _OraUsername, _OraPassword);
            
            // Uppdatera feature
            lv.featureUpdate(true, sObjectId, sEasting, sNorthing, _sFeatureTypeName, sReg, sMontPaNr, sStatus, sAdress, bAutomatNr,
                             sKort, sMynt, sMulti, sBoende, sAngra, sMyntslag);
        }

        /// <summary>
        /// Identical to updateFeatureThread except that it passes false as the first argument to
        /// featureUpdate.
        /// </summary>
        public void updateFeature(
            String sObjectId, String sEasting, String sNorthing,
            String sReg, String sMontPaNr, String sStatus, String sAdress, Boolean bAutomatNr,
            String sKort, String sMynt, String sMulti, String sBoende, String sAngra, String sMyntslag)
        {

            // Logga in i LV
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId, _OraSource, _OraUsername, _OraPassword);
            
            // Uppdatera feature
            lv.featureUpdate(false, sObjectId, sEasting, sNorthing, _sFeatureTypeName, sReg, sMontPaNr, sStatus, sAdress, bAutomatNr,
                             sKort, sMynt, sMulti, sBoende, sAngra, sMyntslag);
         }


                /******************************************************************
         * Metoden dataUpdateFeature:
         * 
         * uppdatera LV feature objektet för en PMONTAGE med isaktuelltmontage=2
         * 
         ******************************************************************/

        public void dataUpdateFeature(String sMontPaNr)
        {
            // Logga in i oracle
            LibOra lib = new LibOra(_OraSource, _OraUsername, _OraPassword);

            // Connect oracle
            if (!lib.open())
            {
                // Stops before any select when the connection fails, appending the Oracle message
                // to the log line.
                output("*** FEL - AVBRYTER *** Oracle:Inloggning misslyckades feature:" + sMontPaNr + ":" + lib.Error);
                return;
            }

            // Hämta ett block
            RefParam param = lib.selectPMONTAGE(sMontPaNr);
            // selectPMONTAGE sets Error both on an exception and when no row matches, so param is
            // non-null past this check. The connection is then closed before the LV update starts.
            if (lib.isError())
            {
                output("*** FEL - AVBRYTER *** Oracle:Id=Feature:" + sMontPaNr + ":Kan ej läsa PMONTAGE:" + lib.Error);
                // The connection is also closed on this early return.
                lib.close();
                return;
            }

            // Stäng uppkopplingen
            lib.close();

            // Uppdatera LV-objekt
            updateFeature(
                param.getsObjectId(), param.getsEasting(), param.getsNorthing(), param.getsReg(), param.getsMontPaNr(),
                param.getsStatus(), param.getsAdress(), param.getbAutomatNr(), param.getsKort(), param.getsMynt(),
                param.getsMulti(), param.getsBoende(), param.getsAngra(), param.getsMyntslag());


        }

        /******************************************************************
         * Metoden getAllStreetNames:
         * 
         * Hämta alla gatunamn
         * 
         ******************************************************************/

        public List<String> getAllStreetNames()
        {

            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId, _OraSource, _OraUsername, _OraPassword);
            return lv.getAllStreetNames();
        }

        /******************************************************************
       * Metoden getEastingNorthingFromAddress
       * 
       * 
       * returnerar String.Emty om inte finns annars easting och northing och längd och bredd grad i semikolonsepararad array
       ******************************************************************/

        public String getEastingNorthingFromAddress(String streetNamePattern, String streetNumPattern)
        {
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId, _OraSource, _OraUsername, _OraPassword);
            return lv.getEastingNorthingFromAddress(streetNamePattern, streetNumPattern);
        }

        /******************************************************************
         * Metoden getLinksForStreetName
         * 
         * 
         * returnerar semikolonsepararad array med länkar från ett gatunamn
         ******************************************************************/

        public String getLinksForStreetName(String streetNamePattern)
        {
            AppLv lv = new AppLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId, _OraSource, _OraUsername, _OraPassword);
            return lv.getLinksForStreetName(streetNamePattern);
        }

    }




}
