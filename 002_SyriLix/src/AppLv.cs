/*
 * Syncs parking-meter features between an Oracle database (LibOra) and the LV web service (LibLv),
 * and offers a few LV lookups. Create, update and delete each open Oracle, mark the feature's
 * PMONTAGE_LV record, log in to LV, perform the LV operation, write any object id back to PMONTAGE
 * and finally delete the PMONTAGE_LV record. Any failure is logged through output and aborts the
 * run, so the record is removed only when every step succeeded. Each operation can run on the
 * caller's thread or on its own BackgroundWorker, whose exceptions go to one shared completion
 * handler. A delete takes two calls: getFeatureDeleteParams reads the parameters from Oracle, and
 * featureDelete acts on them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SyriLix
{
    #region public class AppLv

    public class AppLv
    {
        /// <summary>
        /// Connection settings kept from the constructor; every operation builds fresh LibLv and
        /// LibOra objects from them instead of holding open connections.
        /// </summary>
        private string _LvRemoteAddress;
        private string _LvUsername;
        private string _LvPassword;
        private int _LvScopeId;
        private string _OraSource;
        private string _OraUsername;
        private string _OraPassword;

        /// <summary>
        /// One worker per operation, so a create, an update and a delete can run at once; a second
        /// asynchronous call to the same operation while its worker is still busy makes
        /// RunWorkerAsync throw InvalidOperationException.
        /// </summary>
        private BackgroundWorker _workerCreate;
        private BackgroundWorker _workerUpdate;
        private BackgroundWorker _workerDelete;

        /// <summary>
        /// Only stores settings and wires events; no connection is attempted here, so bad
        /// credentials surface only when an operation runs.
        /// </summary>
        public AppLv(string LvRemoteAddress, string LvUsername, string LvPassword, int LvScopeId, string OraSource, string OraUsername, string OraPassword)
        {
            _LvRemoteAddress = LvRemoteAddress;
            _LvUsername = LvUsername;
            _LvPassword = LvPassword;
            _LvScopeId = LvScopeId;
            _OraSource = OraSource;
            _OraUsername = OraUsername;
            _OraPassword = OraPassword;
            _workerCreate = new BackgroundWorker();
            _workerUpdate = new BackgroundWorker();
            _workerDelete = new BackgroundWorker();
            _workerCreate.DoWork += new DoWorkEventHandler(_workerCreate_DoWork);
            _workerUpdate.DoWork += new DoWorkEventHandler(_workerUpdate_DoWork);
            _workerDelete.DoWork += new DoWorkEventHandler(_workerDelete_DoWork);
            _workerCreate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            _workerUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            _workerDelete.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
        }

        /// <summary>
        /// Shared by all three workers; e.Error is set only when a DoWork handler threw, because
        /// failures reported by false returns or isError are already logged inside the run methods.
        /// </summary>
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                output("*** FEL - AVBRYTER *** " + e.Error.Message);
        }

        /// <summary>
        /// Every message from this class goes to SysLog under the "Thread" tag, whether the work
        /// ran on a worker or on the caller's thread.
        /// </summary>
        public void output(string text)
        {
            SysLog.output("Thread", text);
        }

        #region create

        /// <summary>
        /// With asynch false the work runs on the calling thread and blocks until done. With asynch
        /// true it runs on the create worker, and any exception it raises is logged when the worker
        /// completes.
        /// </summary>
        public void featureCreate(bool asynch,
          string sEasting, 
          string sNorthing, 
          string sFeatureTypeName,
          string sReg, 
          string sMontPaNr, 
          string sStatus, 
          string sAdress, 
          bool bAutomatNr,
          string sKort, 
          string sMynt, 
          string sMulti, 
          string sBoende,
          string sAngra,
          string sMyntslag)
        {
          // Bundled into one RefParam because RunWorkerAsync accepts a single argument object; the
          // synchronous path takes the same object so both paths share featureCreateRun.
          RefParam param = new RefParam(
              sEasting, 
              sNorthing, 
              sFeatureTypeName,
              sReg,
              sMontPaNr,
              sStatus,
              sAdress,
              bAutomatNr,
              sKort,
              sMynt,
              sMulti,
              sBoende,
              sAngra,
              sMyntslag);
          // Synchronous calls block until Oracle and LV are done and let exceptions reach the
          // caller; asynchronous calls return at once and their exceptions are only logged.
          if (asynch)
            _workerCreate.RunWorkerAsync(param);
          else
            featureCreateRun(param);
        }

        /// <summary>
        /// Order matters: Oracle is opened and the record marked before LV is touched, so an
        /// interrupted run leaves the mark behind; the mark is removed only after the new object id
        /// is stored.
        /// </summary>
        private void featureCreateRun(RefParam param)
        {
            LibOra libOra = new LibOra(_OraSource, _OraUsername, _OraPassword);
            // Login Oracle.
            if (!libOra.open())
            {
                 // No close here because open failed; every later exit closes libOra before
                 // returning.
                 output("*** FEL - AVBRYTER *** Oracle:Inloggning misslyckades feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                 return;
            }
            // Log created.
            if (!libOra.modifyPMONTAGE_LV_skapad(param.getsMontPaNr(), true))
            {
                output("*** FEL - AVBRYTER *** Oracle:Logg skapad feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                libOra.close();
                return;
            }
            // LV login happens only after the Oracle mark is written, so a failed LV login still
            // leaves a marked record.
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades feature:" + param.getsMontPaNr() + ":" + libLv.Error);
                libOra.close();
                return;
            }
            // Create feature in LV.
            List<int> objectIds = libLv.create(
                    param.getsEasting(),
                    param.getsNorthing(),
                    param.getsFeatureTypeName(),
                    param.getsReg(),
                    param.getsMontPaNr(),
                    param.getsStatus(),
                    param.getsAdress(),
                    param.getbAutomatNr(),
                    param.getsKort(),
                    param.getsMynt(),
                    param.getsMulti(),
                    param.getsBoende(),
                    param.getsAngra(),
                    param.getsMyntslag());
            // Success is judged by libLv.isError(), not by the returned list.
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Skapa feature misslyckades feature:" + param.getsMontPaNr() + ":" + libLv.Error);
                libOra.close();
                return;
            }
            // Save ObjectId in PMONTAGE.
            string sObjectId = Convert.ToString(objectIds[0]);
            // The stored object id is the first id LV returned; an empty list with no error flag
            // makes objectIds[0] throw ArgumentOutOfRangeException, which the worker path logs
            // through the completion handler.
            if (!libOra.updatePMONTAGE(param.getsMontPaNr(), sObjectId))
            {
                output("*** FEL - AVBRYTER *** Oracle:PMONTAGE kan ej uppdatera ObjectId feature:" + param.getsMontPaNr() + ":ObjectId=" + sObjectId + ":" + libOra.Error);
                libOra.close();
                return;
            }
            // Delete log
            if (!libOra.deletePMONTAGE_LV(param.getsMontPaNr()))
            {
                // Reached only after PMONTAGE holds the new object id; if this fails the id is
                // stored but the mark remains.
                output("*** FEL - AVBRYTER *** Oracle:Logg kan ej radera feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                libOra.close();
                return;
            }
            // Normal exit; Oracle stays open across the LV calls so one connection serves both the
            // mark and the cleanup.
            libOra.close();
        }

        /// <summary>
        /// Runs on a thread-pool thread; e.Argument is always the RefParam passed by featureCreate.
        /// </summary>
        private void _workerCreate_DoWork(object sender, DoWorkEventArgs e)
        {
            RefParam param = (RefParam)e.Argument;
            featureCreateRun(param);
        }

        #endregion
        #region update

        /// <summary>
        /// Same as featureCreate, but sObjectId names the existing LV feature to change.
        /// </summary>
        public void featureUpdate(bool asynch,
          string sObjectId,
          string sEasting,
          string sNorthing,
          string sFeatureTypeName,
          string sReg,
          string sMontPaNr,
          string sStatus,
          string sAdress,
          bool bAutomatNr,
          string sKort,
          string sMynt,
          string sMulti,
          string sBoende,
          string sAngra,
          string sMyntslag)
        {
            RefParam param = new RefParam(
                sObjectId,
                sEasting,
                sNorthing,
                sFeatureTypeName,
                sReg,
                sMontPaNr,
                sStatus,
                sAdress,
                bAutomatNr,
                sKort,
                sMynt,
                sMulti,
                sBoende,
                sAngra,
                sMyntslag);
            if (asynch)
                _workerUpdate.RunWorkerAsync(param);
            else
                featureUpdateRun(param);
        }

        /// <summary>
        /// Same step order as featureCreateRun, with modifyPMONTAGE_LV_uppdaterad as the mark and
        /// libLv.update as the LV operation.
        /// </summary>
        private void featureUpdateRun(RefParam param)
        {
            LibOra libOra = new LibOra(_OraSource, _OraUsername, _OraPassword);
            // Login Oracle.
            if (!libOra.open())
            {
                output("*** FEL - AVBRYTER *** Oracle:Inloggning misslyckades feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                return;
            }
            // Log success.
            if (!libOra.modifyPMONTAGE_LV_uppdaterad(param.getsMontPaNr(), true))
            {
                output("*** FEL - AVBRYTER *** Oracle:Logg uppdaterad feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                libOra.close();
                return;
            }
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades feature:" + param.getsMontPaNr() + ":" + libLv.Error);
                libOra.close();
                return;
            }
            // Update feature in LV.
            List<int> objectIds = libLv.update(
                    param.getsObjectId(),
                    param.getsEasting(),
                    param.getsNorthing(),
                    param.getsFeatureTypeName(),
                    param.getsReg(),
                    param.getsMontPaNr(),
                    param.getsStatus(),
                    param.getsAdress(),
                    param.getbAutomatNr(),
                    param.getsKort(),
                    param.getsMynt(),
                    param.getsMulti(),
                    param.getsBoende(),
                    param.getsAngra(),
                    param.getsMyntslag());
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Uppdatera feature misslyckades feature:" + param.getsMontPaNr() + ":" + libLv.Error);
                libOra.close();
                return;
            }
            // Save ObjectId in PMONTAGE.
            string sObjectId = Convert.ToString(objectIds[0]);
            // Writes back the first id returned by the update rather than the sObjectId passed in,
            // so PMONTAGE reflects whatever id LV reports.
            if (!libOra.updatePMONTAGE(param.getsMontPaNr(), sObjectId))
            {
                output("*** FEL - AVBRYTER *** Oracle:PMONTAGE kan ej uppdatera ObjectId feature:" + param.getsMontPaNr() + ":ObjectId=" + sObjectId + ":" + libOra.Error);
                libOra.close();
                return;
            }
            // Delete log
            if (!libOra.deletePMONTAGE_LV(param.getsMontPaNr()))
            {
                output("*** FEL - AVBRYTER *** Oracle:Logg kan ej radera feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                libOra.close();
                return;
            }
            libOra.close();
        }

        private void _workerUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            RefParam param = (RefParam)e.Argument;
            featureUpdateRun(param);
        }

        #endregion
        #region delete

        /// <summary>
        /// Reads the delete parameters from Oracle in its own connection, before featureDelete
        /// runs; returns null on login or read failure, which featureDelete treats as nothing to
        /// do.
        /// </summary>
        public RefParam getFeatureDeleteParams(string sMontPaNr)
     {
         LibOra libOra = new LibOra(_OraSource, _OraUsername, _OraPassword);
         // Login Oracle.
          if (!libOra.open())
          {
              output("*** FEL - AVBRYTER *** Oracle:Inloggning misslyckades deleted feature:" + sMontPaNr + ":" + libOra.Error);
              return null;
          }
          RefParam param = libOra.selectDeletePMONTAGE(sMontPaNr);
          // Check for error.
          if (libOra.isError())
          {
              output("*** FEL - AVBRYTER *** Oracle:Kan ej läsa PMONTAGE för deleted feature:" + sMontPaNr + ":" + libOra.Error);
              libOra.close();
              return null;
          }
          libOra.close();
          return param;
        }
        public void featureDelete(bool asynch, RefParam param)
        {
            // A null from getFeatureDeleteParams ends here silently; the failure was already
            // logged there.
            if (param == null)
                return;
            if (asynch)
                _workerDelete.RunWorkerAsync(param);
            else
                featureDeleteRun(param);
        }

        /// <summary>
        /// Unlike create and update, the mark also records the object id, and nothing is written
        /// back to PMONTAGE because the feature no longer exists in LV.
        /// </summary>
        private void featureDeleteRun(RefParam param)
        {
            LibOra libOra = new LibOra(_OraSource, _OraUsername, _OraPassword);
            // Login Oracle.
            if (!libOra.open())
            {
                output("*** FEL - AVBRYTER *** Oracle:Inloggning misslyckades deleted feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                return;
            }
            // Log success.
            if (!libOra.modifyPMONTAGE_LV_raderad(param.getsMontPaNr(), true, param.getsObjectId()))
            {
                output("*** FEL - AVBRYTER *** Oracle:Logg raderad deleted feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                libOra.close();
                return;
            }
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades deleted feature:" + param.getsMontPaNr() + ":" + libLv.Error);
                libOra.close();
                return;
            }
            // Delete feature in LV.
            libLv.delete(param.getsObjectId());
            // The return value of libLv.delete is not used; only the error flag decides whether to
            // go on to delete the record.
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Delete feature misslyckades deleted feature:" + param.getsMontPaNr() + ":" + libLv.Error);
                libOra.close();
                return;
            }
            // Delete log
            if (!libOra.deletePMONTAGE_LV(param.getsMontPaNr()))
            {
                output("*** FEL - AVBRYTER *** Oracle:Logg kan ej radera deleted feature:" + param.getsMontPaNr() + ":" + libOra.Error);
                libOra.close();
                return;
            }
            libOra.close();
        }

        /// <summary>
        /// Same pattern as the other DoWork handlers; e.Argument comes from featureDelete and is
        /// never null.
        /// </summary>
        private void _workerDelete_DoWork(object sender, DoWorkEventArgs e)
        {
            RefParam param = (RefParam)e.Argument;
            featureDeleteRun(param);
        }

        #endregion

        /// <summary>
        /// LV only, no Oracle; returns an empty string after logging when login or lookup fails, so
        /// callers cannot tell a failure from a feature that has no id.
        /// </summary>
        public string getFeatureObjectId(string featureTypeName, string montPaNr)
        {
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            string sObjectId = "";
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades för featureTypeName: " + featureTypeName + ":montPaNr:" + montPaNr + ":" + libLv.Error);
                return sObjectId;
            }
            // Get feature by montagenr
            sObjectId = libLv.getFeatureId(featureTypeName, montPaNr);
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Hämta feature id misslyckades:" + libLv.Error);
                return "";
            }
            return sObjectId;
        }

        /// <summary>
        /// Returns "easting,northing" from the first address match, or an empty string after
        /// logging on any failure or when no address is found.
        /// </summary>
        public string getEastingNorthingFromAddress(string streetNamePattern, string streetNumPattern)
        {
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades för streetNamePattern: " + streetNamePattern + ":streetNumPattern:" + streetNumPattern + ":" + libLv.Error);
                return "";
            }
            List<ZenneFen.WsAddress> list = libLv.getAddress(streetNamePattern, streetNumPattern);
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Hämta adress misslyckades:" + libLv.Error);
                return "";
            }
            // Only the first match is used; further matches from a broad pattern are ignored.
            if (list.Count == 0 || list[0].isEmpty())
            {
                output("*** FEL - AVBRYTER *** LV:Hämta adress misslyckades saknas adress för  streetNamePattern:" + streetNamePattern + ":streetNumPattern:" + streetNumPattern);
                return "";
            }
            // Comma decimal separators from culture-dependent ToString become periods so they
            // cannot clash with the comma that joins the pair; for example "153456,78" and
            // "6580123,4" give "153456.78,6580123.4".
            string sEasting = list[0].Streetposition.Easting.ToString().Replace(',', '.');
            string sNorthing = list[0].Streetposition.Northing.ToString().Replace(',', '.');

            return sEasting + "," + sNorthing;
        }

        /// <summary>
        /// Returns the address links joined with ';', or an empty string after logging when login,
        /// lookup or the match fails.
        /// </summary>
        public string getLinksForStreetName(string streetNamePattern)
        {
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades för streetNamePattern: " + streetNamePattern + ":" + libLv.Error);
                return "";
            }
            List<string> list = libLv.getAddressLinks(streetNamePattern);
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Hämta adresslänk misslyckades:" + libLv.Error);
                return "";
            }
            if (list.Count == 0)
            {
                output("*** FEL - AVBRYTER *** LV:Hämta adresslänk misslyckades saknas länk för streetNamePattern:" + streetNamePattern);
                return "";
            }

            // Joins with ';' between items; an empty first entry leaves returnValue empty, so ["",
            // "B"] gives "B" and ["A", "B"] gives "A;B".
            string returnValue = "";
            foreach (string s in list)
            {
                if (returnValue == "")
                {
                    returnValue += s;
                }
                else
                {
                    returnValue += ";" + s;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns an empty list after logging on login failure, LV error or no data, so callers
        /// see failure only in the log.
        /// </summary>
        public List<string> getAllStreetNames()
        {
            List<string> listReturn = new List<string>();
            LibLv libLv = new LibLv(_LvRemoteAddress, _LvUsername, _LvPassword, _LvScopeId);
            // Login LV.
            if (!libLv.login())
            {
                output("*** FEL - AVBRYTER *** LV:Inloggning misslyckades: " + libLv.Error);
                return listReturn;
            }
            List<string> list = libLv.getAllStreetNames();
            if (libLv.isError())
            {
                output("*** FEL - AVBRYTER *** LV:Hämta alla gatunamn misslyckades:" + libLv.Error);
                return listReturn;
            }
            if (list.Count == 0)
            {
                output("*** FEL - AVBRYTER *** LV:Hämta alla gatunamn misslyckades - inga data erhållna");
                return listReturn;
            }
            // On success returns the list from LibLv itself; listReturn is used only for the empty
            // results.
            return list;
        }
    }

    #endregion
}
