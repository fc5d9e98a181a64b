/*
 * Wraps RefOra so that database calls report failure through a flag, list or record instead of
 * throwing. Each public method clears Status.Error, calls the matching RefOra method and stores
 * any exception message in Status. SyriLixMethods.dataUpdateFeature shows the order of use: open,
 * select, then close. The two bulk selects deliver rows through events: RefOra raises SelectParam
 * per row, and LibOra forwards it to its own SelectParam subscribers only while that select runs.
 * The single-record selects also set Error when no row is found, so isError covers both exceptions
 * and missing rows.
 */
using System;
using System.Collections.Generic;

namespace SyriLix
{
    public class LibOra
    {
        /********************************************************************************************/
        private RefStatus _status;
        /// <summary>
        /// Created once per LibOra from the source and credentials, and used by every method.
        /// </summary>
        private RefOra _refora;
        /// <summary>
        /// Subscribers receive each row that selectNoObjectIdPMONTAGE or selectAllPMONTAGE
        /// delivers. With no subscriber the rows are dropped.
        /// </summary>
        public event SelectParamEventHandler SelectParam;

        /********************************************************************************************/
        public LibOra(String OraSource, String OraUsername, String OraPassword)
        {
            // _status starts with a null error, so isError() is false before the first call.
            _status = new RefStatus();
            _refora = new RefOra(OraSource, OraUsername,OraPassword);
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

        /******************************************************************
         * Metoden open
         * 
         * Koppla upp oracle connection
         ******************************************************************/

        public bool open()
        {
            try
            {
                // Error is cleared inside the try, so a failure left from an earlier call does not
                // linger after a successful open.
                Status.Error = null;
                _refora.open();
                return true;
            }
            catch (Exception e)
            {
                // Only the exception message is kept; its type and stack trace are lost.
                Status.Error = e.Message;
                return false;
            }
        }

        /******************************************************************
         * Metoden close
         * 
         * Koppla ner oracle connection
         ******************************************************************/

        public bool close()
        {
            try
            {
                Status.Error = null;
                _refora.close();
                return true;
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }

        /******************************************************************
         * Metoden updatePMONTAGE
         * 
         * uppdatera PMONTAGE med feature object id
         ******************************************************************/

        public bool updatePMONTAGE(String sMontPaNr,String sObjectId)
        {
            try
            {
                Status.Error = null;
                // The RefOra result is returned as is, so false can come back with Error still
                // null when RefOra returns false without throwing. Callers must check the return
                // value as well as isError().
                return _refora.updatePMONTAGE(sMontPaNr, sObjectId);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }


        /******************************************************************
         * Metoden modifyPMONTAGE_LV_skapad
         * 
         * Skapa block för automaten som uppdateras i LV
         ******************************************************************/

        public Boolean modifyPMONTAGE_LV_skapad(String sMontPaNr, Boolean skapad)
        {
            try
            {
                Status.Error = null;
                // Same pattern as updatePMONTAGE: exceptions become Error and false, other results
                // pass straight through.
                return _refora.modifyPMONTAGE_LV_skapad(sMontPaNr, skapad);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }

        /******************************************************************
         * Metoden modifyPMONTAGE_LV_uppdaterad
         * 
         * Skapa block för automaten som uppdateras i LV
         ******************************************************************/

        public Boolean modifyPMONTAGE_LV_uppdaterad(String sMontPaNr, Boolean uppdaterad)
        {
            try
            {
                Status.Error = null;
                return _refora.modifyPMONTAGE_LV_uppdaterad(sMontPaNr, uppdaterad);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }

        /******************************************************************
         * Metoden modifyPMONTAGE_LV_raderad
         * 
         * Skapa block för automaten som uppdateras i LV
         ******************************************************************/

        public Boolean modifyPMONTAGE_LV_raderad(String sMontPaNr, Boolean raderad,String sObjectId)
        {
            try
            {
                Status.Error = null;
                // sObjectId travels with the flag to RefOra; exceptions become Error and false.
                return _refora.modifyPMONTAGE_LV_raderad(sMontPaNr, raderad, sObjectId);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }


        /******************************************************************
         * Metoden deletePMONTAGE_LV
         * 
         * Radera block för automaten som uppdateras i LV
         ******************************************************************/

        public Boolean deletePMONTAGE_LV(String sMontPaNr)
        {
            try
            {
                Status.Error = null;
                return _refora.deletePMONTAGE_LV(sMontPaNr);
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }

        /******************************************************************
         * Metoden deleteAllPMONTAGE_LV
         * 
         * Radera alla block för automater som uppdateras i LV
         ******************************************************************/

        public Boolean deleteAllPMONTAGE_LV()
        {
            try
            {
                Status.Error = null;
                return _refora.deleteAllPMONTAGE_LV();
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
        }

        /******************************************************************
         * Metoden selectNoObjectIdPMONTAGE
         * 
         * Läs alla med nytt object id för att skapa ny LV-object
         ******************************************************************/

        public Boolean selectNoObjectIdPMONTAGE()
        {
            try
            {
                Status.Error = null;
                // The forwarding handler is attached only for this call, so rows RefOra raises
                // during the select reach LibOra's SelectParam subscribers.
                _refora.SelectParam += new SelectParamEventHandler(_refora_SelectParam);
                _refora.selectNoObjectIdPMONTAGE();
                // true means the select finished without throwing, not that any row was found.
                return true;
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
            finally
            {
                // Detaching in finally runs on success and on failure, so handlers do not pile up
                // and forward each row twice on a later call. Removing a fresh delegate works
                // because delegates with the same target and method compare equal.
                _refora.SelectParam -= new SelectParamEventHandler(_refora_SelectParam);
            }
        }

        /******************************************************************
         * Metoden selectAllPMONTAGE
         * 
         * Läs alla PMONTAGE för att uppdatera LV objekten
         ******************************************************************/

        public Boolean selectAllPMONTAGE()
        {
            try
            {
                Status.Error = null;
                // Same attach, call and detach sequence as selectNoObjectIdPMONTAGE.
                _refora.SelectParam += new SelectParamEventHandler(_refora_SelectParam);
                _refora.selectAllPMONTAGE();
                return true;
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return false;
            }
            finally
            {
                _refora.SelectParam -= new SelectParamEventHandler(_refora_SelectParam);
            }
        }

        private void _refora_SelectParam(object sender, RefStatus s, RefParam p)
        {
            // An event with no subscribers is null, so this check keeps a select without listeners
            // from throwing; the row is simply dropped.
            if (SelectParam != null)
            {
                // Forwards sender, status and row unchanged to LibOra's subscribers.
                SelectParam.Invoke(sender, s, p);
            }

        }


        /******************************************************************
         * Metoden selectAllPMONTAGE_LV
         * 
         * Läs alla block för automaten som uppdateras i LV
         ******************************************************************/

        public List<RefLog> selectAllPMONTAGE_LV()
        {
            try
            {
                Status.Error = null;
                return _refora.selectAllPMONTAGE_LV();
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                // Failure returns null; on success RefOra's list is returned as is, whether empty
                // or not.
                return null;
            }
        }

        /******************************************************************
         * Metoden selectPMONTAGE
         * 
         * Läs en PMONTAGE parameter som uppdateras i LV
         ******************************************************************/

        public RefParam selectPMONTAGE(String sMontPaNr)
        {
            try
            {
                Status.Error = null;
                RefParam param = _refora.selectPMONTAGE(sMontPaNr);
                // A missing row is reported through Error while null is still returned, so
                // isError() alone catches both cases; dataUpdateFeature depends on this.
                if (param == null)
                {
                    Status.Error = "Error no record found for sMontPaNr=" + sMontPaNr;
                }
                return param;
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return null;
            }
        }

        /******************************************************************
         * Metoden selectDeletePMONTAGE
         * 
         * Läs en PMONTAGE parameter som ska raderas i LV
         ******************************************************************/

        public RefParam selectDeletePMONTAGE(String sMontPaNr)
        {
            try
            {
                Status.Error = null;
                RefParam param = _refora.selectDeletePMONTAGE(sMontPaNr);
                if (param == null)
                {
                    // Same not-found handling as selectPMONTAGE, with a message that marks the
                    // deleted record.
                    Status.Error = "Error no record found for deleted sMontPaNr=" + sMontPaNr;
                }
                return param;
            }
            catch (Exception e)
            {
                Status.Error = e.Message;
                return null;
            }
        }

    }
}
