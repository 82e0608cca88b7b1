/*
 * Builds and caches a list of client UCC detail records from the DataTable exposed by
 * DalProperty.Properties. The getter returns the cached _Properties list when it has entries.
 * Otherwise it reads the table, maps each row into a Model.getcliuccdetails, and stores the result
 * through the setter. Column presence is checked per field, so a table lacking some columns still
 * maps, with defaults for those fields. The setter lets callers replace the cache, and the
 * replacement is what the getter returns from then on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        #region Business Objects

        /// <summary>
        /// Property for getcliuccdetails list
        /// </summary>
        public List<Model.getcliuccdetails> Properties
        {
            // Read path: cache hit or rebuild. _Properties must already be non-null before the
            // first read, because Count is read on it directly. Assigning null through the setter
            // would make the next read throw.
            get
            {
                // Only a list with at least one entry counts as cached. If the table yields zero
                // rows, the stored list stays empty, and every later read queries
                // DalProperty.Properties again.
                if (_Properties.Count > 0)
                {
                    // The cached list instance itself is handed out, so changes a caller makes to
                    // it are seen by later reads.
                    return _Properties;
                }
                else
                {
                    // The table is read once per rebuild. The mapping below uses it both for rows
                    // and for its column set.
                    DataTable dtTable = DalProperty.Properties;
                    // Assigning through this.Properties stores the new list in _Properties via the
                    // setter and returns that same list. String fields become "" when the column
                    // is missing or when bllBase.String yields null. Most date fields become null
                    // when the column is missing or when bllBase.DateTime returns
                    // DateTime.MinValue, and each such field calls bllBase.DateTime twice.
                    // PASSPORTEXPDT is instead delegated to BLLConverter.GetNullableDateTime, and
                    // nFreezeaccount to BLLConverter.GetInt16. nFreezeaccount is true only when
                    // that value equals 1, so 0 or 2 both give false.
                    return this.Properties = dtTable.AsEnumerable().Select(row => new Model.getcliuccdetails
                    {
                        CFIRMNUMBER = dtTable.Columns.Contains("CFIRMNUMBER") ? bllBase.String(row["CFIRMNUMBER"], true) ?? "" : "",
                        CLIENTNAME = dtTable.Columns.Contains("CLIENTNAME") ? bllBase.String(row["CLIENTNAME"], true) ?? "" : "",
                        CLIENTCODE = dtTable.Columns.Contains("CLIENTCODE") ? bllBase.String(row["CLIENTCODE"], true) ?? "" : "",
                        CTERMINAL = dtTable.Columns.Contains("CTERMINAL") ? bllBase.String(row["CTERMINAL"], true) ?? "" : "",
                        PANCARDNO = dtTable.Columns.Contains("PANCARDNO") ? bllBase.String(row["PANCARDNO"], true) ?? "" : "",
                        UCCLIENTCAT = dtTable.Columns.Contains("UCCLIENTCAT") ? bllBase.String(row["UCCLIENTCAT"], true) ?? "" : "",
                        PASSPORTNO = dtTable.Columns.Contains("PASSPORTNO") ? bllBase.String(row["PASSPORTNO"], true) ?? "" : "",
                        PASSPORTPLACE = dtTable.Columns.Contains("PASSPORTPLACE") ? bllBase.String(row["PASSPORTPLACE"], true) ?? "" : "",
                        PASSPORTDT = dtTable.Columns.Contains("PASSPORTDT") ? bllBase.DateTime(row["PASSPORTDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["PASSPORTDT"]) : (DateTime?)null : null,
                        PASSPORTEXPDT = BLLConverter.GetNullableDateTime(row, "PASSPORTEXPDT"),
                        VOTERID = dtTable.Columns.Contains("VOTERID") ? bllBase.String(row["VOTERID"], true) ?? "" : "",
                        VOTERPLACE = dtTable.Columns.Contains("VOTERPLACE") ? bllBase.String(row["VOTERPLACE"], true) ?? "" : "",
                        VOTERDT = dtTable.Columns.Contains("VOTERDT") ? bllBase.DateTime(row["VOTERDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["VOTERDT"]) : (DateTime?)null : null,
                        REGNO = dtTable.Columns.Contains("REGNO") ? bllBase.String(row["REGNO"], true) ?? "" : "",
                        REGPLACE = dtTable.Columns.Contains("REGPLACE") ? bllBase.String(row["REGPLACE"], true) ?? "" : "",
                        REGDT = dtTable.Columns.Contains("REGDT") ? bllBase.DateTime(row["REGDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["REGDT"]) : (DateTime?)null : null,
                        REGAUTH = dtTable.Columns.Contains("REGAUTH") ? bllBase.String(row["REGAUTH"], true) ?? "" : "",
                        LICENSENO = dtTable.Columns.Contains("LICENSENO") ? bllBase.String(row["LICENSENO"], true) ?? "" : "",
                        LICENSEPLACE = dtTable.Columns.Contains("LICENSEPLACE") ? bllBase.String(row["LICENSEPLACE"], true) ?? "" : "",
                        LICENSEDT = dtTable.Columns.Contains("LICENSEDT") ? bllBase.DateTime(row["LICENSEDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["LICENSEDT"]) : (DateTime?)null : null,
                        LICENSEEXPDT = dtTable.Columns.Contains("LICENSEEXPDT") ? bllBase.DateTime(row["LICENSEEXPDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["LICENSEEXPDT"]) : (DateTime?)null : null,
                        RATIONCARDNO = dtTable.Columns.Contains("RATIONCARDNO") ? bllBase.String(row["RATIONCARDNO"], true) ?? "" : "",
                        RATIONPLACE = dtTable.Columns.Contains("RATIONPLACE") ? bllBase.String(row["RATIONPLACE"], true) ?? "" : "",
                        RATIONDT = dtTable.Columns.Contains("RATIONDT") ? bllBase.DateTime(row["RATIONDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["RATIONDT"]) : (DateTime?)null : null,
                        FNAME = dtTable.Columns.Contains("FNAME") ? bllBase.String(row["FNAME"], true) ?? "" : "",
                        MNAME = dtTable.Columns.Contains("MNAME") ? bllBase.String(row["MNAME"], true) ?? "" : "",
                        LNAME = dtTable.Columns.Contains("LNAME") ? bllBase.String(row["LNAME"], true) ?? "" : "",
                        UCCCLIENTNAME = dtTable.Columns.Contains("UCCCLIENTNAME") ? bllBase.String(row["UCCCLIENTNAME"], true) ?? "" : "",
                        UCCCONTACTPERSON = dtTable.Columns.Contains("UCCCONTACTPERSON") ? bllBase.String(row["UCCCONTACTPERSON"], true) ?? "" : "",
                        UCCDTAGREEMENT = dtTable.Columns.Contains("UCCDTAGREEMENT") ? bllBase.DateTime(row["UCCDTAGREEMENT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["UCCDTAGREEMENT"]) : (DateTime?)null : null,
                        UCCDTDOB = dtTable.Columns.Contains("UCCDTDOB") ? bllBase.DateTime(row["UCCDTDOB"]) != System.DateTime.MinValue ? bllBase.DateTime(row["UCCDTDOB"]) : (DateTime?)null : null,
                        LEASENO = dtTable.Columns.Contains("LEASENO") ? bllBase.String(row["LEASENO"], true) ?? "" : "",
                        LEASEPLACE = dtTable.Columns.Contains("LEASEPLACE") ? bllBase.String(row["LEASEPLACE"], true) ?? "" : "",
                        LEASEPREGDT = dtTable.Columns.Contains("LEASEPREGDT") ? bllBase.DateTime(row["LEASEPREGDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["LEASEPREGDT"]) : (DateTime?)null : null,
                        RESINO = dtTable.Columns.Contains("RESINO") ? bllBase.String(row["RESINO"], true) ?? "" : "",
                        RESIPLACE = dtTable.Columns.Contains("RESIPLACE") ? bllBase.String(row["RESIPLACE"], true) ?? "" : "",
                        RESIDATE = dtTable.Columns.Contains("RESIDATE") ? bllBase.DateTime(row["RESIDATE"]) != System.DateTime.MinValue ? bllBase.DateTime(row["RESIDATE"]) : (DateTime?)null : null,
                        GASPROVIDER = dtTable.Columns.Contains("GASPROVIDER") ? bllBase.String(row["GASPROVIDER"], true) ?? "" : "",
                        GASBILLNO = dtTable.Columns.Contains("GASBILLNO") ? bllBase.String(row["GASBILLNO"], true) ?? "" : "",
                        GASBILLDT = dtTable.Columns.Contains("GASBILLDT") ? bllBase.DateTime(row["GASBILLDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["GASBILLDT"]) : (DateTime?)null : null,
                        INSUNAME = dtTable.Columns.Contains("INSUNAME") ? bllBase.String(row["INSUNAME"], true) ?? "" : "",
                        INSUPOLICY = dtTable.Columns.Contains("INSUPOLICY") ? bllBase.String(row["INSUPOLICY"], true) ?? "" : "",
                        INSUDT = dtTable.Columns.Contains("INSUDT") ? bllBase.DateTime(row["INSUDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["INSUDT"]) : (DateTime?)null : null,
                        TELPROVIDER = dtTable.Columns.Contains("TELPROVIDER") ? bllBase.String(row["TELPROVIDER"], true) ?? "" : "",
                        TELBILLNO = dtTable.Columns.Contains("TELBILLNO") ? bllBase.String(row["TELBILLNO"], true) ?? "" : "",
                        TELBILLDT = dtTable.Columns.Contains("TELBILLDT") ? bllBase.DateTime(row["TELBILLDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["TELBILLDT"]) : (DateTime?)null : null,
                        ELECPROVIDER = dtTable.Columns.Contains("ELECPROVIDER") ? bllBase.String(row["ELECPROVIDER"], true) ?? "" : "",
                        ELECBILLNO = dtTable.Columns.Contains("ELECBILLNO") ? bllBase.String(row["ELECBILLNO"], true) ?? "" : "",
                        ELECBILLDT = dtTable.Columns.Contains("ELECBILLDT") ? bllBase.DateTime(row["ELECBILLDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["ELECBILLDT"]) : (DateTime?)null : null,
                        SOCMAINT = dtTable.Columns.Contains("SOCMAINT") ? bllBase.String(row["SOCMAINT"], true) ?? "" : "",
                        SOCNAME = dtTable.Columns.Contains("SOCNAME") ? bllBase.String(row["SOCNAME"], true) ?? "" : "",
                        SOCDT = dtTable.Columns.Contains("SOCDT") ? bllBase.DateTime(row["SOCDT"]) != System.DateTime.MinValue ? bllBase.DateTime(row["SOCDT"]) : (DateTime?)null : null,
                        nFreezeaccount = (BLLConverter.GetInt16(row, "nFreezeaccount") == 1) == true ? true : false,
                    }).ToList();
                }
            }
            // Replaces the cache wholesale. A non-empty list set here is returned by every later
            // read without touching the data layer. An empty list causes the next read to rebuild
            // from the table.
            set
            {
                // Stores the reference as given, with no copy or null check.
                _Properties = value;
            }
        }
        #endregion
    }
}
