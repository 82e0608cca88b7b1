/*
 * Turns ADO.NET DataTable results into typed lists of lookup and client detail objects for
 * bllClientInformation, and derives a category string from one column of a master row. Every
 * converter follows the same pattern: a null table gives an empty list, and otherwise each DataRow
 * becomes one object, in row order, with values read through bllBase.String, bllBase.Integer or
 * bllBase.Date. The caller supplies the tables, and these methods keep no fields of their own.
 * There is no catch in any of them, so a missing column or a failed conversion is thrown straight
 * to the caller. The order of calls between the methods does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;
using static Model.Variables;
using Model;
using System.Data.SqlClient;
using System.Net.Mail;
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Reads the column named by strType from masterDataRow and sorts its text into one of four
        /// category strings: "Individual", "HUF", "Institutional" or "Tradition". dtMasterData is
        /// used only to check that the column exists; the value itself comes from masterDataRow, so
        /// the row should belong to that table or at least share its columns.
        /// </summary>
        private string ResolveFlagCode(string strType, DataTable dtMasterData, DataRow masterDataRow)
        {
            // If the table has no such column, nothing is read from the row and the result is
            // "Tradition". This avoids the ArgumentException that the DataRow indexer throws for
            // an unknown column name.
            if (dtMasterData.Columns.Contains(strType))
            {
                // The tests run from top to bottom and the first match wins, using exact,
                // case-sensitive string equality. For example, "Trust" returns "HUF", "Corporate"
                // returns "Institutional", and "trust" or "Partnership" fall through to
                // "Tradition". A blank value is caught by this first test and so becomes
                // "Individual".
                if (bllBase.String(masterDataRow[strType], true) == "Individual" || bllBase.String(masterDataRow[strType], true) == "Joint" || bllBase.String(masterDataRow[strType], true) == "")
                    return "Individual";
                else if (bllBase.String(masterDataRow[strType], true) == "HUF" || bllBase.String(masterDataRow[strType], true) == "Trust" || bllBase.String(masterDataRow[strType], true) == "")
                    return "HUF";
                else if (bllBase.String(masterDataRow[strType], true) == "Institutional" || bllBase.String(masterDataRow[strType], true) == "Corporate" || bllBase.String(masterDataRow[strType], true) == "")
                    return "Institutional";
                else
                    return "Tradition";
            }
            else
                return "Tradition";
        }

        /// <summary>
        /// Builds one ClientAccessPasswordSC from each row. The table must have the columns DpID,
        /// ClientID, PortFolioCode, PortfolioName and Applicable. Applicable is read as an integer
        /// and the other four as strings.
        /// </summary>
        private List<ClientAccessPasswordSC> ToClientAccessPasswords(System.Data.DataTable dtMasterData)
        {
            List<ClientAccessPasswordSC> list = new List<ClientAccessPasswordSC>();
            // The try has only an empty finally and no catch. Any exception from the row mapping
            // therefore reaches the caller unchanged, and no partial list is returned.
            try
            {
                // A null table gives an empty list rather than null, so callers can enumerate the
                // result without checking it first.
                if (dtMasterData != null)
                {
                    // "from DataRow row" casts each item of the untyped Rows collection. The query
                    // only runs when ToList is called, so list is replaced only after every row
                    // has mapped without an error.
                    list = (from DataRow row in dtMasterData.Rows
                            select new ClientAccessPasswordSC()
                            {
                                DpID = bllBase.String(row["DpID"], true),
                                ClientID = bllBase.String(row["ClientID"], true),
                                PortFolioCode = bllBase.String(row["PortFolioCode"], true),
                                PortfolioName = bllBase.String(row["PortfolioName"], true),
                                Applicable = bllBase.Integer(row["Applicable"], true),
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Maps rows holding MenuID, ClientByPass, AMCByPass and Message into WapServiceDetailsSC
        /// objects. The first three are read as integers and Message as a string.
        /// </summary>
        private List<WapServiceDetailsSC> ToWapServiceDetails(System.Data.DataTable dtMasterData)
        {
            List<WapServiceDetailsSC> list = new List<WapServiceDetailsSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new WapServiceDetailsSC()
                            {
                                MenuID = bllBase.Integer(row["MenuID"], true),
                                ClientByPass = bllBase.Integer(row["ClientByPass"], true),
                                AMCByPass = bllBase.Integer(row["AMCByPass"], true),
                                Message = bllBase.String(row["Message"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Produces getKraPanExemptSC items. PanExemptID and PanExempt are read as strings and
        /// DefaultEnable as an integer, so the ID keeps whatever text the column holds.
        /// </summary>
        private List<getKraPanExemptSC> ToKraPanExemptList(System.Data.DataTable dtMasterData)
        {
            List<getKraPanExemptSC> list = new List<getKraPanExemptSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraPanExemptSC()
                            {
                                PanExemptID = bllBase.String(row["PanExemptID"], true),
                                PanExempt = bllBase.String(row["PanExempt"], true),
                                DefaultEnable = bllBase.Integer(row["DefaultEnable"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Converts a residence status table into code and text pairs. It needs the columns
        /// ResidenceStatusCode and ResidenceStatus, and a null table gives an empty list.
        /// </summary>
        private List<getResidenceStatusSC> ToResidenceStatusList(System.Data.DataTable dtMasterData)
        {
            List<getResidenceStatusSC> list = new List<getResidenceStatusSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getResidenceStatusSC()
                            {
                                ResidenceStatusCode = bllBase.String(row["ResidenceStatusCode"], true),
                                ResidenceStatus = bllBase.String(row["ResidenceStatus"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Converts rows with NriProofCode and NriProof into getKraNriProofSC pairs, both read as
        /// strings, one item per row in table order.
        /// </summary>
        private List<getKraNriProofSC> ToKraNriProofList(System.Data.DataTable dtMasterData)
        {
            List<getKraNriProofSC> list = new List<getKraNriProofSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraNriProofSC()
                            {
                                NriProofCode = bllBase.String(row["NriProofCode"], true),
                                NriProof = bllBase.String(row["NriProof"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Builds getNationilitylookupSC pairs from the NationalityCode and Nationality columns. If
        /// either column is missing, the indexer throws on the first row.
        /// </summary>
        private List<getNationilitylookupSC> ToNationalityLookupList(System.Data.DataTable dtMasterData)
        {
            List<getNationilitylookupSC> list = new List<getNationilitylookupSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getNationilitylookupSC()
                            {
                                NationalityCode = bllBase.String(row["NationalityCode"], true),
                                Nationality = bllBase.String(row["Nationality"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Maps IDProofCode and IDProof into getKraIDProofSC items. An empty table with the right
        /// schema gives an empty list, the same as a null table.
        /// </summary>
        private List<getKraIDProofSC> ToKraIdProofList(System.Data.DataTable dtMasterData)
        {
            List<getKraIDProofSC> list = new List<getKraIDProofSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraIDProofSC()
                            {
                                IDProofCode = bllBase.String(row["IDProofCode"], true),
                                IDProof = bllBase.String(row["IDProof"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Reads the columns Eisha_OccupationCode and Eisha_Occupation. The property names match
        /// the column names one for one, so renaming either side means changing both.
        /// </summary>
        private List<getKraOccupationSC> ToKraOccupationList(System.Data.DataTable dtMasterData)
        {
            List<getKraOccupationSC> list = new List<getKraOccupationSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraOccupationSC()
                            {
                                Eisha_OccupationCode = bllBase.String(row["Eisha_OccupationCode"], true),
                                Eisha_Occupation = bllBase.String(row["Eisha_Occupation"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Turns PepStatusCode and PepStatus rows into getKraPepStatusSC items. Both are read as
        /// strings, including the code.
        /// </summary>
        private List<getKraPepStatusSC> ToKraPepStatusList(System.Data.DataTable dtMasterData)
        {
            List<getKraPepStatusSC> list = new List<getKraPepStatusSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraPepStatusSC()
                            {
                                PepStatusCode = bllBase.String(row["PepStatusCode"], true),
                                PepStatus = bllBase.String(row["PepStatus"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Builds getKraDocSubmissionSC items from DocSubmissionID and DocSubmission. Here the ID
        /// is read as a string, not as an integer.
        /// </summary>
        private List<getKraDocSubmissionSC> ToKraDocSubmissionList(System.Data.DataTable dtMasterData)
        {
            List<getKraDocSubmissionSC> list = new List<getKraDocSubmissionSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraDocSubmissionSC()
                            {
                                DocSubmissionID = bllBase.String(row["DocSubmissionID"], true),
                                DocSubmission = bllBase.String(row["DocSubmission"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Maps CompanyStatusCode and CompanyStatus into getKraCompanyStatusSC pairs, following the
        /// same null and ordering rules as the other converters.
        /// </summary>
        private List<getKraCompanyStatusSC> ToKraCompanyStatusList(System.Data.DataTable dtMasterData)
        {
            List<getKraCompanyStatusSC> list = new List<getKraCompanyStatusSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraCompanyStatusSC()
                            {
                                CompanyStatusCode = bllBase.String(row["CompanyStatusCode"], true),
                                CompanyStatus = bllBase.String(row["CompanyStatus"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Produces getKraPanRelationSC code and text pairs from the PanRelationCode and
        /// PanRelation columns.
        /// </summary>
        private List<getKraPanRelationSC> ToKraPanRelationList(System.Data.DataTable dtMasterData)
        {
            List<getKraPanRelationSC> list = new List<getKraPanRelationSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraPanRelationSC()
                            {
                                PanRelationCode = bllBase.String(row["PanRelationCode"], true),
                                PanRelation = bllBase.String(row["PanRelation"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Maps CorAddProofCode and CorAddProof into getKraCorAddressProofSC items. These are
        /// different columns from the ones used by ToKraAddressProofList just below.
        /// </summary>
        private List<getKraCorAddressProofSC> ToKraCorAddressProofList(System.Data.DataTable dtMasterData)
        {
            List<getKraCorAddressProofSC> list = new List<getKraCorAddressProofSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraCorAddressProofSC()
                            {
                                CorAddProofCode = bllBase.String(row["CorAddProofCode"], true),
                                CorAddProof = bllBase.String(row["CorAddProof"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Maps AddressProofCode and AddressProof into getKraAddressProofSC items, one per row.
        /// </summary>
        private List<getKraAddressProofSC> ToKraAddressProofList(System.Data.DataTable dtMasterData)
        {
            List<getKraAddressProofSC> list = new List<getKraAddressProofSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraAddressProofSC()
                            {
                                AddressProofCode = bllBase.String(row["AddressProofCode"], true),
                                AddressProof = bllBase.String(row["AddressProof"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// This is the public city, state and pin code converter. Its field mapping is identical to
        /// that of the private ToCityStateLookupList, so a change to the columns or properties has
        /// to be made in both methods to keep their results the same.
        /// </summary>
        public List<getCityStateLookupSC> FillLookupMasterDetailsSC(System.Data.DataTable vDataTable)
        {
            List<getCityStateLookupSC> list = new List<getCityStateLookupSC>();

            try
            {
                if (vDataTable != null)
                {
                    list = (from DataRow row in vDataTable.Rows
                            select new getCityStateLookupSC()
                            {
                                // Four columns are read as integers (cityid, state_id,
                                // PinCode_Area_Lookup and State_EISHA_ID) and the rest as strings.
                                // The PinCode text goes into PinCodes unchanged, so whatever the
                                // column holds is passed through as it is.
                                CityID = bllBase.Integer(row["cityid"], true),
                                City = bllBase.String(row["cityname"], true),
                                StateID = bllBase.Integer(row["state_id"], true),
                                State = bllBase.String(row["state_name"], true),
                                PinCodeArea = bllBase.String(row["PinCode_AreaName"], true),
                                PinCodes = bllBase.String(row["PinCode"], true),
                                PinCodeAreaLookup = bllBase.Integer(row["PinCode_Area_Lookup"], true),
                                StateEISHAID = bllBase.Integer(row["State_EISHA_ID"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// This is the private twin of FillLookupMasterDetailsSC and reads the same eight columns
        /// into getCityStateLookupSC. Each method builds its own new list.
        /// </summary>
        private List<getCityStateLookupSC> ToCityStateLookupList(System.Data.DataTable dtMasterData)
        {
            List<getCityStateLookupSC> list = new List<getCityStateLookupSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getCityStateLookupSC()
                            {
                                CityID = bllBase.Integer(row["cityid"], true),
                                City = bllBase.String(row["cityname"], true),
                                StateID = bllBase.Integer(row["state_id"], true),
                                State = bllBase.String(row["state_name"], true),
                                PinCodeArea = bllBase.String(row["PinCode_AreaName"], true),
                                PinCodes = bllBase.String(row["PinCode"], true),
                                PinCodeAreaLookup = bllBase.Integer(row["PinCode_Area_Lookup"], true),
                                StateEISHAID = bllBase.Integer(row["State_EISHA_ID"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Builds getKraCityStateLookupSC rows with text codes for city and state. CountryCode is
        /// the one field read as an integer, so the CountryCode column must hold something
        /// bllBase.Integer can convert.
        /// </summary>
        private List<getKraCityStateLookupSC> ToKraCityStateLookupList(System.Data.DataTable dtMasterData)
        {
            List<getKraCityStateLookupSC> list = new List<getKraCityStateLookupSC>();
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new getKraCityStateLookupSC()
                            {
                                CityCode = bllBase.String(row["CityCode"], true),
                                City = bllBase.String(row["City"], true),
                                CountryName = bllBase.String(row["CountryName"], true),
                                StateCode = bllBase.String(row["StateCode"], true),
                                CountryCode = bllBase.Integer(row["CountryCode"], true),
                                StateName = bllBase.String(row["StateName"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }

        /// <summary>
        /// Cuts Code to at most sLength characters by keeping its start. For example, "ABCDEFG"
        /// with 4 gives "ABCD", while "AB" with 4 is returned unchanged.
        /// </summary>
        private string TruncateToLength(string Code, int sLength)
        {
            // Code must not be null, because reading Length would throw. If sLength is negative
            // and Code is not empty, Substring throws ArgumentOutOfRangeException. With 0, any
            // non-empty Code becomes "".
            if (Code.Length > sLength)
            {
                return Code.Substring(0, sLength);
            }
            else
            {
                return Code;
            }
        }

        /// <summary>
        /// Maps each row to a SejointHolderDetailsSC, so a table with several rows yields several
        /// holder entries. The result depends only on dtMasterData; bHolderListRequest does not
        /// affect it.
        /// </summary>
        private List<SejointHolderDetailsSC> ToSejointHolderDetails(System.Data.DataTable dtMasterData, bool bHolderListRequest)
        {
            List<SejointHolderDetailsSC> list = new List<SejointHolderDetailsSC>();
            DateTime? dummy = null;
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new SejointHolderDetailsSC()
                            {
                                // ClientID fills the application number. SeciTaxStatusDescription
                                // is taken from the Tax_Status_ID column, while SeciTaxStatus
                                // comes from Tax_Status. Pincode alone is read with false as the
                                // second argument to bllBase.String and then passed through
                                // StringToNumeric with 10. DOB goes through bllBase.Date.
                                SeccholderAppNo = bllBase.String(row["ClientID"], true),
                                SecndName = bllBase.String(row["Name"], true),
                                Secpan = bllBase.String(row["PAN"], true),
                                SecdateofBirth = bllBase.Date(row["DOB"], true),
                                SeciTaxStatus = bllBase.String(row["Tax_Status"], true),
                                SeciTaxStatusDescription = bllBase.String(row["Tax_Status_ID"], true),
                                SecaddLine1 = bllBase.String(row["Address1"], true),
                                SecaddLine2 = bllBase.String(row["Address2"], true),
                                Seccity = bllBase.String(row["CityName"], true),
                                Secting = bllBase.String(row["State_Name"], true),
                                Seccounting = bllBase.String(row["CountryName"], true),
                                Secpincode = base.StringToNumeric(bllBase.String(row["Pincode"], false), 10),
                                Secemail = bllBase.String(row["Email"], true),
                                SeccountryOfIssue = bllBase.String(row["country_issue"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            // Returns either the empty list from the start of the method or the fully mapped one,
            // never null.
            return list;
        }

        /// <summary>
        /// Has the same shape as ToSejointHolderDetails, but fills the Third-prefixed properties of
        /// ThirdJointHolderDetailsSC. The two column sets are kept in step, so a column change in
        /// one usually has to be made in the other.
        /// </summary>
        private List<ThirdJointHolderDetailsSC> ToThirdJointHolderDetails(System.Data.DataTable dtMasterData, bool bHolderListRequest)
        {
            List<ThirdJointHolderDetailsSC> list = new List<ThirdJointHolderDetailsSC>();
            DateTime? dummy = null;
            try
            {
                if (dtMasterData != null)
                {
                    list = (from DataRow row in dtMasterData.Rows
                            select new ThirdJointHolderDetailsSC()
                            {
                                // The sources match the second-holder mapping column for column:
                                // Tax_Status_ID fills the description, State_Name fills Thirdting,
                                // CountryName fills Thirdcounting, and Pincode is converted
                                // through StringToNumeric.
                                ThirdchholderAppNo = bllBase.String(row["ClientID"], true),
                                ThirdName = bllBase.String(row["Name"], true),
                                Thirdpan = bllBase.String(row["PAN"], true),
                                ThirddateofBirth = bllBase.Date(row["DOB"], true),
                                ThirdiTaxStatus = bllBase.String(row["Tax_Status"], true),
                                ThirdiTaxStatusDescription = bllBase.String(row["Tax_Status_ID"], true),
                                ThirdaddLine1 = bllBase.String(row["Address1"], true),
                                ThirdaddLine2 = bllBase.String(row["Address2"], true),
                                Thirdcity = bllBase.String(row["CityName"], true),
                                Thirdting = bllBase.String(row["State_Name"], true),
                                Thirdcounting = bllBase.String(row["CountryName"], true),
                                Thirdpincode = base.StringToNumeric(bllBase.String(row["Pincode"], false), 10),
                                Thirdemail = bllBase.String(row["Email"], true),
                                ThirdcountryOfIssue = bllBase.String(row["country_issue"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            // As in the other converters, a null table gives an empty list, and any failure while
            // mapping a row is thrown to the caller instead of being returned as a partial list.
            return list;
        }

    }
}
