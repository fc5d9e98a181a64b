/*
 * Reads parking meter installations from an Oracle schema and keeps a log table of created,
 * updated and deleted flags for each installation number. A RefOra builds its connection string
 * from application configuration, and open() must run before any query, because the query methods
 * all use the single connection it stores. Each select first looks up whether an installation has
 * a meter (PAUTOMAT_ID), then runs one of two detail queries and maps the row with the matching
 * reader method into a RefParam. The bulk selects push each result out through the SelectParam
 * event instead of returning it, while the single-number selects return it directly. The modify
 * methods update a log row when one exists for the number and insert one otherwise.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;

namespace SyriLix
{
    /// <summary>
    /// Holds one Oracle connection at a time. Callers pair open() and close() around the queries,
    /// and a closed instance can be opened again because close() clears the field.
    /// </summary>
    public class RefOra
    {
        /// <summary>
        /// Full connection string with the user name and password already filled in; it is built
        /// once in the constructor and reused by every open().
        /// </summary>
        private String _oraConString;
        /// <summary>
        /// Null until open() succeeds and null again after close(). Each query method uses it
        /// without checking, so calling one before open() throws a NullReferenceException.
        /// </summary>
        private OracleConnection _oraCon;

        /// <summary>
        /// Raised once per detail row by selectNoObjectIdPMONTAGE and selectAllPMONTAGE, with this
        /// instance, a RefStatus and a RefParam. With no subscriber, those rows are read and then
        /// dropped.
        /// </summary>
        public event SelectParamEventHandler SelectParam;

        public RefOra(String OraSource, String OraUsername, String OraPassword)
        {
            // Looks up the named entry in the application's connectionStrings section. An unknown
            // name yields null there, so reading ConnectionString throws before any substitution
            // happens.
            _oraConString = ConfigurationManager.ConnectionStrings[OraSource].ConnectionString;
            // The configured string carries |uid| and |pwd| markers, which are swapped for the
            // given credentials. If a marker is absent, Replace leaves the string unchanged.
            _oraConString = _oraConString.Replace("|uid|", OraUsername);
            _oraConString = _oraConString.Replace("|pwd|", OraPassword);
        }

        /// <summary>
        /// Does nothing when a connection is already stored, so repeated calls reuse it.
        /// </summary>
        public void open()
        {
            if (_oraCon == null)
            {
                OracleConnection cn = new OracleConnection(_oraConString);
                cn.Open();
                // Assigned only after Open returns, so a failed Open leaves _oraCon null and a
                // later open() tries again.
                _oraCon = cn;
            }
        }

        public void close()
        {
            if (_oraCon != null)
            {
                _oraCon.Close();
                _oraCon.Dispose();
                // Clearing the field is what lets open() create a fresh connection later.
                _oraCon = null;
            }
        }

        /// <summary>
        /// Maps a C# null to DBNull.Value so it binds as SQL NULL. A null panr in a WHERE clause
        /// then matches no row, and the update and delete methods return false.
        /// </summary>
        private static OracleParameter param(string name, string value)
        {
            return new OracleParameter(name, (object)value ?? DBNull.Value);
        }

        /// <summary>
        /// Runs an INSERT, UPDATE or DELETE on the shared connection and returns the number of
        /// affected rows.
        /// </summary>
        private int updateNonQuery(string sql, params OracleParameter[] parameters)
        {
            OracleCommand c = _oraCon.CreateCommand();
            // Binding by name means the parameters array need not follow the order of the
            // placeholders in the SQL.
            c.BindByName = true;
            c.CommandText = sql;
            c.Parameters.AddRange(parameters);
            return c.ExecuteNonQuery();
        }


        /// <summary>
        /// Writes the object id back onto the installation row and returns true only when exactly
        /// one row changed. Zero matches give false. If two rows share the number, both are
        /// updated, yet false is returned.
        /// </summary>
        public bool updatePMONTAGE(string sMontPaNr, string sObjectId)
        {
            String ls_sql = "UPDATE SELRAVEX.PMONTAGE SET PMONTAGE_OBJECTID=:objectid WHERE PMONTAGE_PANR=:panr";

            if (updateNonQuery(ls_sql, param("objectid", sObjectId), param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the created flag on the existing log row for the number and returns true only when
        /// exactly one row changed.
        /// </summary>
        public bool updatePMONTAGE_LV_skapad(string sMontPaNr, bool skapad)
        {
            string skap = "0";

            if (skapad)
            {
                skap = "1";
            }

            // Only the literal 0 or 1 is spliced into the SQL, since skap can hold nothing else;
            // the number stays a bound parameter.
            string ls_sql = "UPDATE SELRAVEX.PMONTAGE_LV SET LV_SKAPAD=" + skap + " WHERE PMONTAGE_PANR=:panr";

            if (updateNonQuery(ls_sql, param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool updatePMONTAGE_LV_uppdaterad(string sMontPaNr, bool uppdaterad)
        {
            string uppd = "0";

            if (uppdaterad)
            {
                uppd = "1";
            }

            string ls_sql = "UPDATE SELRAVEX.PMONTAGE_LV SET LV_UPPDATERAD=" + uppd + " WHERE PMONTAGE_PANR=:panr";

            if (updateNonQuery(ls_sql, param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the deleted flag and records the deleted object id on the existing log row, both in
        /// one UPDATE.
        /// </summary>
        public bool updatePMONTAGE_LV_raderad(string sMontPaNr, bool raderad, string sObjectId)
        {
            string rad = "0";

            if (raderad)
            {
                rad = "1";
            }

            string ls_sql = "UPDATE SELRAVEX.PMONTAGE_LV SET LV_RADERAD=" + rad + ",LV_RADERAD_OBJECTID=:objectid WHERE PMONTAGE_PANR=:panr";

            if (updateNonQuery(ls_sql, param("objectid", sObjectId), param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a log row holding only the number and the created flag, so the unlisted columns
        /// get their database default. Returns true when one row is inserted.
        /// </summary>
        public bool insertPMONTAGE_LV_skapad(string sMontPaNr, bool skapad)
        {
            string skap = "0";

            if (skapad)
            {
                skap = "1";
            }

            string ls_sql = "INSERT INTO SELRAVEX.PMONTAGE_LV (PMONTAGE_PANR,LV_SKAPAD) VALUES (:panr," + skap + ")";

            if (updateNonQuery(ls_sql, param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool insertPMONTAGE_LV_uppdaterad(string sMontPaNr, bool uppdaterad)
        {
            string uppd = "0";

            if (uppdaterad)
            {
                uppd = "1";
            }

            string ls_sql = "INSERT INTO SELRAVEX.PMONTAGE_LV (PMONTAGE_PANR,LV_UPPDATERAD) VALUES (:panr," + uppd + ")";

            if (updateNonQuery(ls_sql, param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a log row with the deleted flag and the object id; true when one row is
        /// inserted.
        /// </summary>
        public bool insertPMONTAGE_LV_raderad(string sMontPaNr, bool raderad, string sObjectId)
        {
            string rad = "0";

            if (raderad)
            {
                rad = "1";
            }

            string ls_sql = "INSERT INTO SELRAVEX.PMONTAGE_LV (PMONTAGE_PANR,LV_RADERAD,LV_RADERAD_OBJECTID) VALUES (:panr," + rad + ",:objectid)";

            if (updateNonQuery(ls_sql, param("panr", sMontPaNr), param("objectid", sObjectId)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when at least one log row exists for the number. Only the first row is read, so
        /// duplicate rows count the same as one.
        /// </summary>
        private bool isPMONTAGE_LV(string sMontPaNr)
        {
            String ls_sql = "SELECT * FROM SELRAVEX.PMONTAGE_LV WHERE PMONTAGE_PANR=:panr";
            OracleCommand c = _oraCon.CreateCommand();
            c.CommandText = ls_sql;
            c.Parameters.Add(param("panr", sMontPaNr));
            OracleDataReader r = c.ExecuteReader();

            bool isPML = false;

            if (r.Read())
            {
                isPML = true;
            }

            r.Close();

            return isPML;
        }

        /// <summary>
        /// Updates when a log row already exists for the number and inserts one otherwise; the
        /// check and the write are separate statements. The result is that of whichever write ran.
        /// </summary>
        public bool modifyPMONTAGE_LV_skapad(string sMontPaNr, bool skapad)
        {
            if (isPMONTAGE_LV(sMontPaNr))
            {
                return updatePMONTAGE_LV_skapad(sMontPaNr, skapad);
            }
            else
            {
                return insertPMONTAGE_LV_skapad(sMontPaNr, skapad);
            }
        }

        /// <summary>
        /// Same check-then-write pattern as modifyPMONTAGE_LV_skapad, for the updated flag.
        /// </summary>
        public bool modifyPMONTAGE_LV_uppdaterad(string sMontPaNr, bool uppdaterad)
        {
            if (isPMONTAGE_LV(sMontPaNr))
            {
                return updatePMONTAGE_LV_uppdaterad(sMontPaNr, uppdaterad);
            }
            else
            {
                return insertPMONTAGE_LV_uppdaterad(sMontPaNr, uppdaterad);
            }
        }
        /// <summary>
        /// Same check-then-write pattern, for the deleted flag and its object id.
        /// </summary>
        public bool modifyPMONTAGE_LV_raderad(string sMontPaNr, bool raderad, string sObjectId)
        {
            if (isPMONTAGE_LV(sMontPaNr))
            {
                return updatePMONTAGE_LV_raderad(sMontPaNr, raderad, sObjectId);
            }
            else
            {
                return insertPMONTAGE_LV_raderad(sMontPaNr, raderad, sObjectId);
            }
        }

        /// <summary>
        /// Removes the log row for one number. Zero matches and more than one match both give
        /// false, though in the second case the rows are still deleted.
        /// </summary>
        public bool deletePMONTAGE_LV(string sMontPaNr)
        {
            String ls_sql = "DELETE FROM SELRAVEX.PMONTAGE_LV WHERE PMONTAGE_PANR=:panr";

            if (updateNonQuery(ls_sql, param("panr", sMontPaNr)) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Empties the whole log table. An already empty table gives false, because the affected
        /// count is 0.
        /// </summary>
        public bool deleteAllPMONTAGE_LV()
        {
            String ls_sql = "DELETE FROM SELRAVEX.PMONTAGE_LV";

            if (updateNonQuery(ls_sql) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps one row from the meter detail query into a RefParam. Text fields start empty and
        /// stay empty when their column is NULL, and every payment flag starts at "0" and is raised
        /// only by the checks below. GetOrdinal throws if a column is missing from the result, so
        /// the reader must come from a query that selects all the PAUTOMAT columns.
        /// </summary>
        private RefParam getPMONTAGEParamAutomat(OracleDataReader reader)
        {
            string x = "";
            string y = "";
            string typ = "";
            string time_gmt = "";
            string id = "";
            string status = "";
            string adress = "";
            bool visable = false;
            string hasCard = "";
            string hasCash = "";
            string hasCashCard = "";
            string hasResidentButton = "";
            string hasUndoButton = "";
            string coinTypes = "";
            string objectid = "";

            // Every result of this method gets this type text and has visable set to true,
            // whatever the row holds.
            typ = "Parkeringsautomat";
            hasCard = "0";
            hasCash = "0";
            hasCashCard = "0";
            hasResidentButton = "0";
            hasUndoButton = "0";

            visable = true;

            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_PANR"))) {id = reader.GetValue(reader.GetOrdinal("PMONTAGE_PANR")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_ADRESS1"))) {adress = reader.GetValue(reader.GetOrdinal("PMONTAGE_ADRESS1")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_OBJECTID"))) {objectid = reader.GetValue(reader.GetOrdinal("PMONTAGE_OBJECTID")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMSTATUS_KOD"))) {status = reader.GetValue(reader.GetOrdinal("PMSTATUS_KOD")).ToString(); }
            // The X column fills y and the Y column fills x, and they reach the RefParam
            // constructor in that crossed form.
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_X"))) {y = reader.GetValue(reader.GetOrdinal("PMONTAGE_X")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_Y"))) {x = reader.GetValue(reader.GetOrdinal("PMONTAGE_Y")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("REG"))) {time_gmt = reader.GetValue(reader.GetOrdinal("REG")).ToString(); }

            // The outer join leaves the PAUTOMAT columns NULL when no meter row matches, and then
            // each flag below stays "0".
            if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_MYNT")))
            {
                // The value is converted through its text, so a non-integer such as 1.5 throws
                // FormatException. The bulk selects turn that into RefStatus.Error, while
                // selectPMONTAGE lets it propagate. A coin value of 2 or more sets hasCash; a
                // value of 1 leaves it at "0".
                if (Convert.ToInt32(reader.GetValue(reader.GetOrdinal("PAUTOMAT_MYNT")).ToString()) > 1)
                {
                    hasCash = "1";
                }
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_KORT")))
            {
                if (Convert.ToInt32(reader.GetValue(reader.GetOrdinal("PAUTOMAT_KORT")).ToString()) > 1)
                {
                    hasCard = "1";
                }
            }
            // Unlike the coin and card flags, the combined cash-card flag needs exactly 1; a value
            // of 2 leaves it at "0".
            if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_MULTI")))
            {
                if (Convert.ToInt32(reader.GetValue(reader.GetOrdinal("PAUTOMAT_MULTI")).ToString()) == 1)
                {
                    hasCashCard = "1";
                }
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_UTAN_BOKNAPP")))
            {
                // The column says the meter is without the resident button, so a value of 0 or
                // below means it has one. A NULL value leaves the flag at "0".
                if (Convert.ToInt32(reader.GetValue(reader.GetOrdinal("PAUTOMAT_UTAN_BOKNAPP")).ToString()) < 1)
                {
                    hasResidentButton = "1";
                }
            }
            // Same inverted reading as the resident button: a value of 0 or below means the meter
            // has the undo button.
            if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_UTAN_ANGKNAPP")))
            {
                if (Convert.ToInt32(reader.GetValue(reader.GetOrdinal("PAUTOMAT_UTAN_ANGKNAPP")).ToString()) < 1)
                {
                    hasUndoButton = "1";
                }
            }
            // The coin types are passed on as the column's text, without parsing.
            if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_MYNTSLAG")))
            {
                coinTypes = reader.GetValue(reader.GetOrdinal("PAUTOMAT_MYNTSLAG")).ToString();
            }

            // Cuts REG to at most eight characters with dashes removed, then appends "0000". A
            // 10-character text with two dashes keeps 8 characters and ends at 12. A 5-character
            // text without dashes keeps all 5 and becomes 9. An empty or NULL REG stays empty,
            // with no suffix.
            if (!String.IsNullOrEmpty(time_gmt))
            {
                time_gmt = time_gmt.Replace("-", String.Empty);
                if (time_gmt.Length >= 8)
                {
                    time_gmt = time_gmt.Substring(0, 8);
                }
                time_gmt += "0000";
            }

            return new RefParam(objectid, x, y, typ, time_gmt, id, status, adress, visable, hasCard, hasCash, hasCashCard, hasResidentButton, hasUndoButton, coinTypes);
        }

        /// <summary>
        /// Used for installations without a meter. The query here has no PAUTOMAT columns, so every
        /// payment flag stays "0", coinTypes stays empty, and visable is false.
        /// </summary>
        private RefParam getPMONTAGEParamNoAutomat(OracleDataReader reader)
        {
            string x = "";
            string y = "";
            string typ = "";
            string time_gmt = "";
            string id = "";
            string status = "";
            string adress = "";
            bool visable = false;
            string hasCard = "0";
            string hasCash = "0";
            string hasCashCard = "0";
            string hasResidentButton = "0";
            string hasUndoButton = "0";
            string coinTypes = "";
            string objectid = "";

            // Shares the type text with the meter mapping. The column reads below match it,
            // including X into y and Y into x, and so does the REG handling.
            typ = "Parkeringsautomat";
            visable = false;

            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_PANR"))) {id = reader.GetValue(reader.GetOrdinal("PMONTAGE_PANR")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_ADRESS1"))) {adress = reader.GetValue(reader.GetOrdinal("PMONTAGE_ADRESS1")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_OBJECTID"))) {objectid = reader.GetValue(reader.GetOrdinal("PMONTAGE_OBJECTID")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMSTATUS_KOD"))) {status = reader.GetValue(reader.GetOrdinal("PMSTATUS_KOD")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_X"))) {y = reader.GetValue(reader.GetOrdinal("PMONTAGE_X")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_Y"))) {x = reader.GetValue(reader.GetOrdinal("PMONTAGE_Y")).ToString(); }
            if (!reader.IsDBNull(reader.GetOrdinal("REG"))) {time_gmt = reader.GetValue(reader.GetOrdinal("REG")).ToString(); }

            if (!String.IsNullOrEmpty(time_gmt))
            {
                time_gmt = time_gmt.Replace("-", String.Empty);
                if (time_gmt.Length >= 8)
                {
                    time_gmt = time_gmt.Substring(0, 8);
                }
                time_gmt += "0000";
            }

            return new RefParam(objectid, x, y, typ, time_gmt, id, status, adress, visable, hasCard, hasCash, hasCashCard, hasResidentButton, hasUndoButton, coinTypes);
        }

        /// <summary>
        /// Maps one log row into a RefLog. A flag is true only when the column's text is exactly
        /// "1", so NULL, 0 and 2 all give false. A NULL panr or object id becomes an empty string.
        /// </summary>
        private RefLog getPMONTAGE_LVLog(OracleDataReader reader)
        {
            String panr = "";
            bool skapad = false;
            bool uppdaterad = false;
            bool raderad = false;
            String objectId = "";

            if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_PANR"))) {panr = reader.GetValue(reader.GetOrdinal("PMONTAGE_PANR")).ToString(); }
            if ((!reader.IsDBNull(reader.GetOrdinal("LV_SKAPAD"))) && (reader.GetValue(reader.GetOrdinal("LV_SKAPAD")).ToString() == "1")) { skapad = true; }
            if ((!reader.IsDBNull(reader.GetOrdinal("LV_UPPDATERAD"))) && (reader.GetValue(reader.GetOrdinal("LV_UPPDATERAD")).ToString() == "1")) { uppdaterad = true; }
            if ((!reader.IsDBNull(reader.GetOrdinal("LV_RADERAD"))) && (reader.GetValue(reader.GetOrdinal("LV_RADERAD")).ToString() == "1")) { raderad = true; }
            if (!reader.IsDBNull(reader.GetOrdinal("LV_RADERAD_OBJECTID"))) { objectId = reader.GetValue(reader.GetOrdinal("LV_RADERAD_OBJECTID")).ToString(); }

            return new RefLog(panr, skapad, uppdaterad, raderad, objectId);
        }

        /// <summary>
        /// Reports, through SelectParam, each installation whose object id is 0, whose V_AUTSYMB
        /// status is neither B nor P, and whose coordinates are both non-zero. A first pass gathers
        /// the numbers and closes its reader. A second pass then runs one detail query per number
        /// on the same connection.
        /// </summary>
        public void selectNoObjectIdPMONTAGE()
        {
            List <string> listPanr = new List<string>();
            List <bool> listHasAutomat = new List<bool>();

            // PAUTOMAT_ID is fetched only to decide which detail query each number gets.
            string sqlOracle = "SELECT pmontage.PMONTAGE_PANR, pmontage.PAUTOMAT_ID FROM selravex.PMONTAGE JOIN selravex.V_AUTSYMB ON v_autsymb.PMONTAGE_ID = pmontage.PMONTAGE_ID WHERE pmontage.PMONTAGE_OBJECTID = 0 AND v_autsymb.PMSTATUS_KOD NOT IN('B', 'P') AND pmontage.PMONTAGE_X <> 0 AND pmontage.PMONTAGE_Y <> 0";

            OracleCommand sel = _oraCon.CreateCommand();
            sel.CommandText = sqlOracle;
            OracleDataReader reader = sel.ExecuteReader();

            while (reader.Read())
            {
                try
                {
                    string panr = null;
                    string pautomatId = null;

                    if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_PANR"))) { panr = reader.GetValue(reader.GetOrdinal("PMONTAGE_PANR")).ToString(); }
                    if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_ID"))) { pautomatId = reader.GetValue(reader.GetOrdinal("PAUTOMAT_ID")).ToString(); }

                    // Rows with a NULL or empty number are skipped, and the two lists grow
                    // together, so listHasAutomat[i] belongs to listPanr[i]. An exception while
                    // reading a row drops that row without any report.
                    if (!String.IsNullOrEmpty(panr))
                    {
                        listPanr.Add(panr);
                        if (String.IsNullOrEmpty(pautomatId))
                        {
                            listHasAutomat.Add(false);
                        }
                        else
                        {
                            listHasAutomat.Add(true);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Closed before the loop below opens a reader for each number.
            reader.Close();

            for(int i = 0; i < listPanr.Count; i++)
            {
                string panr = listPanr[i];
                if (listHasAutomat[i])
                {
                    // The inline view picks, for each installation, the status row with the
                    // highest PMSTATUS_ID, and installations whose chosen status is B are left
                    // out. The (+) is Oracle's outer-join marker, so a meter id with no PAUTOMAT
                    // row still returns the installation, with NULL meter columns.
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y, A.PAUTOMAT_MYNT, A.PAUTOMAT_KORT, A.PAUTOMAT_MULTI, A.PAUTOMAT_UTAN_BOKNAPP, A.PAUTOMAT_UTAN_ANGKNAPP, A.PAUTOMAT_MYNTSLAG FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, SELRAVEX.PAUTOMAT A, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND P.PAUTOMAT_ID = A.PAUTOMAT_ID (+) AND S.PMSTATUS_KOD <> 'B' AND P.PMONTAGE_PANR = :panr";
                    OracleCommand cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", panr));
                    OracleDataReader readerBil = cmd.ExecuteReader();

                    while (readerBil.Read())
                    {
                        // A fresh status and result are made for each row, so an error does not
                        // carry over to the next one. When mapping throws, the default RefParam is
                        // still raised together with the error text.
                        RefStatus s = new RefStatus();
                        RefParam b = new RefParam();

                        try
                        {
                            b = getPMONTAGEParamAutomat(readerBil);
                        }
                        catch (Exception e)
                        {
                            s.Error = e.Message;
                        }
                        finally
                        {
                            // Inside finally, the event is raised for every row read, whether
                            // mapping succeeded or not.
                            if (SelectParam != null)
                            {
                                this.SelectParam(this, s, b);
                            }
                        }
                    }

                    readerBil.Close();
                }
                else
                {
                    // This query has no PAUTOMAT join, which is why getPMONTAGEParamNoAutomat must
                    // map its rows; the meter mapping would fail on GetOrdinal.
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND S.PMSTATUS_KOD <> 'B' AND P.PMONTAGE_PANR = :panr";
                    OracleCommand cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", panr));
                    OracleDataReader readerBil = cmd.ExecuteReader();

                    while (readerBil.Read())
                    {
                        RefStatus s = new RefStatus();
                        RefParam b = new RefParam();

                        try
                        {
                            b = getPMONTAGEParamNoAutomat(readerBil);
                        }
                        catch (Exception e)
                        {
                            s.Error = e.Message;
                        }
                        finally
                        {
                            if (SelectParam != null)
                            {
                                this.SelectParam(this, s, b);
                            }
                        }
                    }

                    readerBil.Close();
                }
            }
        }

        /// <summary>
        /// Same two-pass flow as selectNoObjectIdPMONTAGE, but the first pass takes every
        /// installation with no filter. The detail queries still drop installations whose latest
        /// status is B, so those raise no event.
        /// </summary>
        public void selectAllPMONTAGE()
        {
            List<string> listPanr = new List<string>();
            List<bool> listHasAutomat = new List<bool>();

            // Ordering by PMONTAGE_ID sets the order in which the events are raised.
            string sqlOracle = "SELECT P.PMONTAGE_PANR, P.PAUTOMAT_ID FROM SELRAVEX.PMONTAGE P ORDER BY P.PMONTAGE_ID";

            OracleCommand sel = _oraCon.CreateCommand();
            sel.CommandText = sqlOracle;
            OracleDataReader reader = sel.ExecuteReader();

            while (reader.Read())
            {
                try
                {
                    string panr = null;
                    string pautomatId = null;

                    if (!reader.IsDBNull(reader.GetOrdinal("PMONTAGE_PANR"))) { panr = reader.GetValue(reader.GetOrdinal("PMONTAGE_PANR")).ToString(); }
                    if (!reader.IsDBNull(reader.GetOrdinal("PAUTOMAT_ID"))) { pautomatId = reader.GetValue(reader.GetOrdinal("PAUTOMAT_ID")).ToString(); }

                    if (!String.IsNullOrEmpty(panr))
                    {
                        listPanr.Add(panr);
                        if (String.IsNullOrEmpty(pautomatId))
                        {
                            listHasAutomat.Add(false);
                        }
                        else
                        {
                            listHasAutomat.Add(true);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            reader.Close();

            for(int i = 0; i < listPanr.Count; i++)
            {
                string panr = listPanr[i];
                if(listHasAutomat[i])
                {
                    // Same meter detail query as in selectNoObjectIdPMONTAGE. A number that
                    // matches more than one installation raises one event per row.
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y, A.PAUTOMAT_MYNT, A.PAUTOMAT_KORT, A.PAUTOMAT_MULTI, A.PAUTOMAT_UTAN_BOKNAPP, A.PAUTOMAT_UTAN_ANGKNAPP, A.PAUTOMAT_MYNTSLAG FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, SELRAVEX.PAUTOMAT A, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND P.PAUTOMAT_ID = A.PAUTOMAT_ID (+) AND S.PMSTATUS_KOD <> 'B' AND P.PMONTAGE_PANR = :panr";
                    OracleCommand cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", panr));
                    OracleDataReader readerBil = cmd.ExecuteReader();

                    while (readerBil.Read())
                    {
                        RefStatus s = new RefStatus();
                        RefParam b = new RefParam();

                        try
                        {
                            b = getPMONTAGEParamAutomat(readerBil);
                        }
                        catch (Exception e)
                        {
                            s.Error = e.Message;
                        }
                        finally
                        {
                            if (SelectParam != null)
                            {
                                this.SelectParam(this, s, b);
                            }
                        }
                    }

                    readerBil.Close();
                }
                else
                {
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND S.PMSTATUS_KOD <> 'B' AND P.PMONTAGE_PANR = :panr";
                    OracleCommand cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", panr));
                    OracleDataReader readerBil = cmd.ExecuteReader();

                    while (readerBil.Read())
                    {
                        RefStatus s = new RefStatus();
                        RefParam b = new RefParam();

                        try
                        {
                            b = getPMONTAGEParamNoAutomat(readerBil);
                        }
                        catch (Exception e)
                        {
                            s.Error = e.Message;
                        }
                        finally
                        {
                            if (SelectParam != null)
                            {
                                this.SelectParam(this, s, b);
                            }
                        }
                    }

                    readerBil.Close();
                }
            }
        }

        /// <summary>
        /// Returns every log row. A row that fails to map is still added, as a default RefLog with
        /// Error set.
        /// </summary>
        public List<RefLog> selectAllPMONTAGE_LV()
        {
            // There is no filter, so the list holds one entry per row in PMONTAGE_LV. Without an
            // ORDER BY, the order is whatever Oracle returns.
            String sqlOracle = "SELECT PMONTAGE_PANR, LV_SKAPAD, LV_UPPDATERAD, LV_RADERAD, LV_RADERAD_OBJECTID FROM SELRAVEX.PMONTAGE_LV";
            OracleCommand cmd = _oraCon.CreateCommand();
            cmd.CommandText = sqlOracle;
            OracleDataReader readerBil = cmd.ExecuteReader();
            List<RefLog> retList = new List<RefLog>();

            while (readerBil.Read())
            {
                RefLog b = new RefLog();

                try
                {
                    b = getPMONTAGE_LVLog(readerBil);
                }
                catch (Exception e)
                {
                    b.Error = e.Message;
                }
                finally
                {
                    retList.Add(b);
                }
            }

            readerBil.Close();

            return retList;
        }


        /// <summary>
        /// Returns the mapped installation for one number. It returns null when the number is
        /// unknown, when its latest status is B, or when it has no status rows, because the inner
        /// join to the status view then yields nothing. Unlike the bulk selects, it does not catch
        /// a mapping exception; the finally only closes the reader before the exception propagates.
        /// </summary>
        public RefParam selectPMONTAGE(String sMontPaNr)
        {
            bool panrExists = false;
            bool hasAutomat = false;
            RefParam b = null;
            // This first query only decides which detail query and mapping to use, and only the
            // first matching row is looked at.
            string sqlOracle = "SELECT P.PAUTOMAT_ID FROM SELRAVEX.PMONTAGE P WHERE P.PMONTAGE_PANR=:panr";
            OracleCommand cmd = _oraCon.CreateCommand();
            cmd.CommandText = sqlOracle;
            cmd.Parameters.Add(param("panr", sMontPaNr));
            OracleDataReader readerBil = cmd.ExecuteReader();

            if (readerBil.Read())
            {
                try
                {
                    panrExists = true;
                    string pautomatId = null;

                    if (!readerBil.IsDBNull(readerBil.GetOrdinal("PAUTOMAT_ID"))) { pautomatId = readerBil.GetValue(readerBil.GetOrdinal("PAUTOMAT_ID")).ToString(); }

                    // A non-empty meter id counts as a meter even if PAUTOMAT holds no matching
                    // row. The outer join then yields NULL meter columns, and all the flags stay
                    // "0".
                    if (String.IsNullOrEmpty(pautomatId))
                    {
                        hasAutomat = false;
                    }
                    else
                    {
                        hasAutomat = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            readerBil.Close();

            if (panrExists)
            {
                if (hasAutomat)
                {
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y, A.PAUTOMAT_MYNT, A.PAUTOMAT_KORT, A.PAUTOMAT_MULTI, A.PAUTOMAT_UTAN_BOKNAPP, A.PAUTOMAT_UTAN_ANGKNAPP, A.PAUTOMAT_MYNTSLAG FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, SELRAVEX.PAUTOMAT A, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND P.PAUTOMAT_ID = A.PAUTOMAT_ID (+) AND S.PMSTATUS_KOD <> 'B' AND P.PMONTAGE_PANR = :panr";
                    cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", sMontPaNr));
                    readerBil = cmd.ExecuteReader();
                    try
                    {
                        if (readerBil.Read())
                        {
                            b = getPMONTAGEParamAutomat(readerBil);
                        }
                    }
                    finally
                    {
                        readerBil.Close();
                    }

                }
                else
                {
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND S.PMSTATUS_KOD <> 'B' AND P.PMONTAGE_PANR = :panr";
                    cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", sMontPaNr));
                    readerBil = cmd.ExecuteReader();
                    try
                    {
                        if (readerBil.Read())
                        {
                            b = getPMONTAGEParamNoAutomat(readerBil);
                        }
                    }
                    finally
                    {
                        readerBil.Close();
                    }
                }
            }

            return b;
        }

        /// <summary>
        /// Mirrors selectPMONTAGE but returns the installation only when its latest status is B.
        /// For any number whose latest status is something else, it returns null.
        /// </summary>
        public RefParam selectDeletePMONTAGE(String sMontPaNr)
        {
            bool panrExists = false;
            bool hasAutomat = false;
            RefParam b = null;
            string sqlOracle = "SELECT P.PAUTOMAT_ID FROM SELRAVEX.PMONTAGE P WHERE P.PMONTAGE_PANR=:panr";
            OracleCommand cmd = _oraCon.CreateCommand();
            cmd.CommandText = sqlOracle;
            cmd.Parameters.Add(param("panr", sMontPaNr));
            OracleDataReader readerBil = cmd.ExecuteReader();

            if (readerBil.Read())
            {
                try
                {
                    panrExists = true;
                    string pautomatId = null;

                    if (!readerBil.IsDBNull(readerBil.GetOrdinal("PAUTOMAT_ID"))) { pautomatId = readerBil.GetValue(readerBil.GetOrdinal("PAUTOMAT_ID")).ToString(); }

                    if (String.IsNullOrEmpty(pautomatId))
                    {
                        hasAutomat = false;
                    }
                    else
                    {
                        hasAutomat = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            readerBil.Close();

            if (panrExists)
            {
                if (hasAutomat)
                {
                    // The only difference from the selectPMONTAGE query is = 'B' in place of <>
                    // 'B'.
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y, A.PAUTOMAT_MYNT, A.PAUTOMAT_KORT, A.PAUTOMAT_MULTI, A.PAUTOMAT_UTAN_BOKNAPP, A.PAUTOMAT_UTAN_ANGKNAPP, A.PAUTOMAT_MYNTSLAG FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, SELRAVEX.PAUTOMAT A, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND P.PAUTOMAT_ID = A.PAUTOMAT_ID (+) AND S.PMSTATUS_KOD = 'B' AND P.PMONTAGE_PANR = :panr";
                    cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", sMontPaNr));
                    readerBil = cmd.ExecuteReader();
                    try
                    {
                        if (readerBil.Read())
                        {
                            b = getPMONTAGEParamAutomat(readerBil);
                        }
                    }
                    finally
                    {
                        readerBil.Close();
                    }

                }
                else
                {
                    sqlOracle = "SELECT P.PMONTAGE_PANR, P.PMONTAGE_ADRESS1, P.PMONTAGE_OBJECTID, S.PMSTATUS_KOD, P.REG, P.PMONTAGE_X, P.PMONTAGE_Y FROM SELRAVEX.PMONTAGE P, SELRAVEX.PMSTATUS S, (SELECT PMONTAGE_ID, MAX(PMSTATUS_ID) PMSTATUS_ID FROM SELRAVEX.PMSTATUS GROUP BY PMONTAGE_ID) X WHERE P.PMONTAGE_ID = X.PMONTAGE_ID AND X.PMSTATUS_ID = S.PMSTATUS_ID AND S.PMSTATUS_KOD = 'B' AND P.PMONTAGE_PANR = :panr";
                    cmd = _oraCon.CreateCommand();
                    cmd.CommandText = sqlOracle;
                    cmd.Parameters.Add(param("panr", sMontPaNr));
                    readerBil = cmd.ExecuteReader();
                    try
                    {
                        if (readerBil.Read())
                        {
                            b = getPMONTAGEParamNoAutomat(readerBil);
                        }
                    }
                    finally
                    {
                        readerBil.Close();
                    }
                }
            }
            
            // Null when the number is missing or its latest status is not B.
            return b;
        }
    }
}
