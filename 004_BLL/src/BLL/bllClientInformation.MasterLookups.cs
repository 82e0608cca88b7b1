/*
 * Turns lookup and master tables from the data layer's dalClientInformation into lists of model
 * objects for client information screens. Most methods follow one pattern: call a single
 * data-layer method, return null when the table has no rows, otherwise build one model object per
 * row by reading named columns through bllBase converters, then materialise the result with
 * ToList. Callers therefore get null, not an empty list, when nothing is found, and must check for
 * it. GetClientTemplate and GetClientDetailSpanBroker differ: they pass only the XML payload to
 * the data layer and map several tables of a DataSet by fixed index. GetClientDetailSpanBroker
 * also filters and sorts yearly income rows, and may append a placeholder year.
 */
using BLL;
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;

namespace BLL
{
	public partial class bllClientInformation : BllDisposable
	{
        /// <summary>
        /// Reads nominee proof types. Each row becomes a NomineeProofID holding the code and
        /// description from the cnomineecode and cnomineedesc columns.
        /// </summary>
        public List<NomineeProofID> NPProof()
        {
            try
            {
                DataTable dt = dalClientInformation.NPProof();
                // An empty table gives null rather than an empty list, and every method in this
                // class that checks Rows.Count does the same. A null DataTable from the data layer
                // would throw at this point.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                // Columns are read by name, so a result set without one of these columns throws
                // while mapping, before any list is returned.
                List<NomineeProofID> npproofdt = dt.AsEnumerable().Select(dataRow => new NomineeProofID
                {
                    cnomineecode = bllBase.String(dataRow["cnomineecode"]),
                    cnomineedesc = bllBase.String(dataRow["cnomineedesc"])
                }).ToList();
                return npproofdt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Only RiskProfileCode is copied, converted with bllBase.Int32. Any other columns the data
        /// layer returns are ignored.
        /// </summary>
        public List<getRiskProfileMaster> GetRiskProfile()
        {
            try
            {
                // The risk profile table is fetched with no filter, so the list covers whatever
                // the data layer returns.
                DataTable dt = dalClientInformation.GetRiskProfile();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getRiskProfileMaster> riskProfileDt = dt.AsEnumerable().Select(dataRow => new getRiskProfileMaster
                {
                    RiskProfileCode = bllBase.Int32(dataRow["RiskProfileCode"])
                }).ToList();
                return riskProfileDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Branchcode goes to the data layer unchanged, with no check here for null or empty
        /// values. Filtering by branch is left entirely to that call.
        /// </summary>
        public List<getSubFamilySC> GetSubFamilyMaster(string Branchcode)
        {
            try
            {
                DataTable dt = dalClientInformation.GetSubFamilyMaster(Branchcode);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                // Each row keeps its own cBranchcode, so callers can still tell which branch a
                // sub-family belongs to after mapping.
                List<getSubFamilySC> subFamilyDt = dt.AsEnumerable().Select(dataRow => new getSubFamilySC
                {
                    CSubFamilycode = bllBase.String(dataRow["CSubFamilycode"]),
                    CSubFamilyname = bllBase.String(dataRow["CSubFamilyname"]),
                    cBranchcode = bllBase.String(dataRow["cBranchcode"])
                }).ToList();
                return subFamilyDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sub-brokers are returned in the same getReferenceCodeSC shape, ReferredCode and
        /// ReferredName, that GetRefMaster uses. Consumers can treat the two lists alike.
        /// </summary>
        public List<getReferenceCodeSC> GetSubBrokerMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetSubBrokerMaster();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getReferenceCodeSC> SubBrokDt = dt.AsEnumerable().Select(dataRow => new getReferenceCodeSC
                {
                    ReferredCode = bllBase.String(dataRow["ReferredCode"]),
                    ReferredName = bllBase.String(dataRow["ReferredName"])
                }).ToList();
                return SubBrokDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reference codes use the same two-column mapping as GetSubBrokerMaster, but come from a
        /// separate data-layer call.
        /// </summary>
        public List<getReferenceCodeSC> GetRefMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetRefMaster();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getReferenceCodeSC> dealDt = dt.AsEnumerable().Select(dataRow => new getReferenceCodeSC
                {
                    ReferredCode = bllBase.String(dataRow["ReferredCode"]),
                    ReferredName = bllBase.String(dataRow["ReferredName"])
                }).ToList();
                return dealDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// All three arguments are forwarded as given. fromdate stays a string and is never parsed
        /// here, so its format is whatever the data layer accepts.
        /// </summary>
        public List<getDealerMasterSC> GetNewDealerMaster(string branchcode, int mode, string fromdate)
        {
            try
            {
                DataTable dt = dalClientInformation.GetNewDealerMaster(branchcode, mode, fromdate);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getDealerMasterSC> dealDt = dt.AsEnumerable().Select(dataRow => new getDealerMasterSC
                {
                    CDealercode = bllBase.String(dataRow["CDealercode"]),
                    CDealername = bllBase.String(dataRow["CDealername"])
                }).ToList();
                return dealDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Current dealers are read from the CurDealercode and CurDealername columns, which differ
        /// from the CDealercode and CDealername columns used by GetNewDealerMaster.
        /// </summary>
        public List<getCurDealerMasterSC> GetCurDealerMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetCurDealerMaster();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getCurDealerMasterSC> CurdealDt = dt.AsEnumerable().Select(dataRow => new getCurDealerMasterSC
                {
                    CurDealercode = bllBase.String(dataRow["CurDealercode"]),
                    CurDealername = bllBase.String(dataRow["CurDealername"])
                }).ToList();
                return CurdealDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Real families are mapped to code and name pairs from the CRealFamilycode and
        /// CRealFamilyname columns.
        /// </summary>
        public List<getRealFamilyMasterSC> GetRealFamilyMasterSC()
        {
            try
            {
                DataTable dt = dalClientInformation.GetRealFamilyMasterSC();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getRealFamilyMasterSC> RealDt = dt.AsEnumerable().Select(dataRow => new getRealFamilyMasterSC
                {
                    CRealFamilycode = bllBase.String(dataRow["CRealFamilycode"]),
                    CRealFamilyname = bllBase.String(dataRow["CRealFamilyname"])
                }).ToList();
                return RealDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// branchcode and mode are passed straight through. This method does not validate mode or
        /// give it any meaning.
        /// </summary>
        public List<getTeamLeaderSC> GetTeamLeaderMaster(string branchcode, int mode)
        {
            try
            {
                DataTable dt = dalClientInformation.GetTeamLeaderMaster(branchcode, mode);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getTeamLeaderSC> teamDt = dt.AsEnumerable().Select(dataRow => new getTeamLeaderSC
                {
                    CTeamleadercode = bllBase.String(dataRow["CTeamleadercode"]),
                    CTeamleadername = bllBase.String(dataRow["CTeamleadername"])
                }).ToList();
                return teamDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// mode is the only input, and it goes to the data layer unchanged.
        /// </summary>
        public List<getIntroducerMasterSC> GetIntrocucerMaster(int mode)
        {
            try
            {
                DataTable dt = dalClientInformation.GetIntrocucerMaster(mode);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getIntroducerMasterSC> IntrocucerDt = dt.AsEnumerable().Select(dataRow => new getIntroducerMasterSC
                {
                    CIntroducercode = bllBase.String(dataRow["CIntroducercode"]),
                    CIntroducername = bllBase.String(dataRow["CIntroducername"])
                }).ToList();
                return IntrocucerDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Relationship groups are mapped to code and name pairs with the same null-on-empty rule
        /// as the other lookups.
        /// </summary>
        public List<getRelationshipGroupSC> GetRelationship()
        {
            try
            {
                DataTable dt = dalClientInformation.GetRelationship();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getRelationshipGroupSC> relationDt = dt.AsEnumerable().Select(dataRow => new getRelationshipGroupSC
                {
                    CRelationshipcode = bllBase.String(dataRow["CRelationshipcode"]),
                    CRelationshipname = bllBase.String(dataRow["CRelationshipname"])
                }).ToList();
                return relationDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Investor groups come from the CInvestorcode and CInvestorname columns.
        /// </summary>
        public List<getInvestorGroupSC> GetInvestorMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetInvestorMaster();

                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getInvestorGroupSC> investorDt = dt.AsEnumerable().Select(dataRow => new getInvestorGroupSC
                {
                    CInvestorcode = bllBase.String(dataRow["CInvestorcode"]),
                    CInvestorname = bllBase.String(dataRow["CInvestorname"])
                }).ToList();
                return investorDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// POA categories are mapped to code and name pairs. GetClientPoaCategoryMaster reads
        /// similarly named columns into a different shape.
        /// </summary>
        public List<getPOACategorySC> GetPOACategoryMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetPOACategoryMaster();

                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<getPOACategorySC> poacatDt = dt.AsEnumerable().Select(dataRow => new getPOACategorySC
                {
                    CPoacategorycode = bllBase.String(dataRow["CPoacategorycode"]),
                    CPoacategoryname = bllBase.String(dataRow["CPoacategoryname"])
                }).ToList();
                return poacatDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike most methods here there is no try/catch, so data-layer exceptions reach the
        /// caller directly. Branch rows reuse ClientDetailSC, with the branch in Branchcode.
        /// </summary>
        public List<ClientDetailSC> GetCompBranchMaster()
        {
            DataTable dt = dalClientInformation.GetCompBranchMaster();
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            List<ClientDetailSC> branchDt = dt.AsEnumerable().Select(dataRow => new ClientDetailSC
            {
                Clientcode = bllBase.String(dataRow["Clientcode"]),
                Clientname = bllBase.String(dataRow["Clientname"]),
                Branchcode = bllBase.String(dataRow["Branchcode"])
            }).ToList();
            return branchDt;
        }

        /// <summary>
        /// Only CXmlData is copied from the incoming ClientDetailSC into a new
        /// Model.ClientDetailsSC, a different type; no other fields reach the data layer. The int
        /// array is returned exactly as the data layer produced it.
        /// </summary>
        public int[] DPBankSelectedCode(ClientDetailSC objclientdetailsc)
        {
            Model.ClientDetailsSC cdsc = new Model.ClientDetailsSC();
            cdsc.CXmlData = objclientdetailsc.CXmlData;
            return dalClientInformation.DPBankSelectedCode(cdsc);
        }

        /// <summary>
        /// Returns an array rather than a list. The list is built first and then copied with
        /// ToArray, and the result is still null when there are no rows.
        /// </summary>
        public GetLabelidentifierSC[] GetLabelidentifier()
        {
            try
            {
                DataTable dt = dalClientInformation.GetLabelidentifier();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                // Nlabelnumber is converted to an int, while the identifier and its data-type name
                // stay strings.
                List<GetLabelidentifierSC> labelidentifierDt = dt.AsEnumerable().Select(dataRow => new GetLabelidentifierSC
                {
                    Nlabelnumber = bllBase.Int32(dataRow["Nlabelnumber"]),
                    Labelidentifier = bllBase.String(dataRow["Labelidentifier"]),
                    Labeldatatype = bllBase.String(dataRow["Labeldatatype"])
                }).ToList();
                return labelidentifierDt.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Several property names differ from their source columns: NProductCode reads the
        /// ProductCode column, and ProductDesc reads Productdesc. Keep both sides in step when
        /// renaming.
        /// </summary>
        public List<getBenMasterDetailSC> GetBenMasterDetail()
        {
            try
            {
                DataTable dt = dalClientInformation.GetBenMasterDetail();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                // NProductCode is filled with bllBase.String, so the product code is kept as text
                // here, unlike Nprodcode in GetBrokerageDetailMaster.
                List<getBenMasterDetailSC> benMasterDt = dt.AsEnumerable().Select(dataRow => new getBenMasterDetailSC
                {
                    Cbendpcode = bllBase.String(dataRow["Cbendpcode"]),
                    Cbendpid = bllBase.String(dataRow["Cbendpid"]),
                    NProductCode = bllBase.String(dataRow["ProductCode"]),
                    ProductDesc = bllBase.String(dataRow["Productdesc"]),
                    cDescription = bllBase.String(dataRow["cDescription"])
                }).ToList();
                return benMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads bank code and name pairs from the BankCode and BankName columns.
        /// </summary>
        public List<BankMasterDetailSC> GetOnlyDPBankDetail()
        {
            try
            {
                DataTable dt = dalClientInformation.GetOnlyDPBankDetail();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<BankMasterDetailSC> onlyBankMasterDt = dt.AsEnumerable().Select(dataRow => new BankMasterDetailSC
                {
                    BankCode = bllBase.String(dataRow["BankCode"]),
                    BankName = bllBase.String(dataRow["BankName"])
                }).ToList();
                return onlyBankMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// DP master rows become DpCode and DpName pairs.
        /// </summary>
        public List<DPMasterDetailSC> GetDPDetail()
        {
            try
            {
                DataTable dt = dalClientInformation.GetDPDetail();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<DPMasterDetailSC> dpMasterDt = dt.AsEnumerable().Select(dataRow => new DPMasterDetailSC
                {
                    DpCode = bllBase.String(dataRow["DpCode"]),
                    DpName = bllBase.String(dataRow["DpName"])
                }).ToList();
                return dpMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Exchanges carry a third field, Cflag, read as a string alongside the code and name.
        /// </summary>
        public List<ExchMasterDetailSC> GetExchDetail()
        {
            try
            {
                DataTable dt = dalClientInformation.GetExchDetail();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<ExchMasterDetailSC> ExchMasterDt = dt.AsEnumerable().Select(dataRow => new ExchMasterDetailSC
                {
                    Exchcode = bllBase.String(dataRow["Exchcode"]),
                    Exchname = bllBase.String(dataRow["Exchname"]),
                    Cflag = bllBase.String(dataRow["Cflag"])
                }).ToList();
                return ExchMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Has no try/catch. Only Clientcode and Clientname are set, so Branchcode keeps its
        /// default value in each returned object.
        /// </summary>
        public List<ClientDetailSC> GetClientDetail(string ClCode)
        {
            DataTable dt = dalClientInformation.GetClientDetail(ClCode);
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            List<ClientDetailSC> LdClient = dt.AsEnumerable().Select(dataRow => new ClientDetailSC
            {
                Clientcode = bllBase.String(dataRow["Clientcode"]),
                Clientname = bllBase.String(dataRow["Clientname"])
                
            }).ToList();
            return LdClient;
        }
        /// <summary>
        /// Only Clientcode is taken from the argument. A null objclientdetailsc throws before the
        /// data layer is called.
        /// </summary>
        public List<BrokMasterDetailSC> GetBrokerageDetailMaster(ClientDetailSC objclientdetailsc)
        {
            try
            {
                DataTable dt = dalClientInformation.GetBrokerageDetailMaster(objclientdetailsc.Clientcode);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                // Nprodcode is converted with bllBase.Int32 from the lower-case nprodcode column.
                // The other four fields are strings.
                List<BrokMasterDetailSC> brokMasterDt = dt.AsEnumerable().Select(dataRow => new BrokMasterDetailSC
                {
                    Cexchange = bllBase.String(dataRow["Cexchange"]),
                    Cbooktypecode = bllBase.String(dataRow["Cbooktypecode"]),
                    Cbooktype = bllBase.String(dataRow["Cbooktype"]),
                    Cproddesc = bllBase.String(dataRow["Cproddesc"]),
                    Nprodcode = bllBase.Int32(dataRow["nprodcode"])
                }).ToList();
                return brokMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reuses getSubFamilySC for sub-broker rows but fills only the code and name, leaving
        /// cBranchcode unset. There is no try/catch.
        /// </summary>
        public List<getSubFamilySC> GetSBmasterData(string SbCode)
        {
            DataTable dt = dalClientInformation.GetSBmasterData(SbCode);
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            List<getSubFamilySC> LdSB = dt.AsEnumerable().Select(dataRow => new getSubFamilySC
            {
                CSubFamilycode = bllBase.String(dataRow["CSubFamilycode"]),
                CSubFamilyname = bllBase.String(dataRow["CSubFamilyname"])
            }).ToList();
            return LdSB;
        }
        /// <summary>
        /// Loads branch code and name pairs into ClientBranchMasterSC. This is separate from
        /// GetCompBranchMaster, which returns ClientDetailSC objects.
        /// </summary>
        public List<ClientBranchMasterSC> GetCompBranch()
        {
            try
            {
                DataTable dt = dalClientInformation.GetCompBranch();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<ClientBranchMasterSC> branchMasterDt = dt.AsEnumerable().Select(dataRow => new ClientBranchMasterSC
                {
                    Branchcode = bllBase.String(dataRow["Branchcode"]),
                    Branchname = bllBase.String(dataRow["Branchname"])
                }).ToList();
                return branchMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Like GetSubFamilyMaster, it forwards the branch code unchanged and keeps each row's
        /// cBranchcode in the result.
        /// </summary>
        public List<ClientFamilyMasterSC> GetFamilyMasterByBranch(string Branchcode)
        {
            try
            {
                DataTable dt = dalClientInformation.GetFamilyMasterByBranch(Branchcode);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<ClientFamilyMasterSC> familyMasterDt = dt.AsEnumerable().Select(dataRow => new ClientFamilyMasterSC
                {
                    Familycode = bllBase.String(dataRow["Familycode"]),
                    Familyname = bllBase.String(dataRow["Familyname"]),
                    cBranchcode = bllBase.String(dataRow["cBranchcode"])
                }).ToList();
                return familyMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// ProdCd goes through bllBase.IntShort, so the model holds a short-width numeric product
        /// code. BrCd and Code stay strings.
        /// </summary>
        public List<CLDetMasterSC> GetClientMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetClientMaster();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<CLDetMasterSC> clientMasterDt = dt.AsEnumerable().Select(dataRow => new CLDetMasterSC
                {
                    Clientcode = bllBase.String(dataRow["Clientcode"]),
                    Clientname = bllBase.String(dataRow["Clientname"]),
                    BrCd = bllBase.String(dataRow["BrCd"]),
                    ProdCd = bllBase.IntShort(dataRow["ProdCd"]),
                    Code = bllBase.String(dataRow["Code"])
                }).ToList();
                return clientMasterDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The settlement variant fills DP fields instead of branch and product fields, even though
        /// it returns the same CLDetMasterSC type as GetClientMaster.
        /// </summary>
        public List<CLDetMasterSC> GetClientMasterForSettlement()
        {
            try
            {
                DataTable dt = dalClientInformation.GetClientMasterForSettlement();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                // DPCodeandID joins the two columns with " - " using BLLConverter.GetString rather
                // than bllBase.String. For example, DPCode "A1" and DPID "B2" give "A1 - B2".
                List<CLDetMasterSC> clientMasterSettDt = dt.AsEnumerable().Select(dataRow => new CLDetMasterSC
                {
                    Clientcode = bllBase.String(dataRow["Clientcode"]),
                    Clientname = bllBase.String(dataRow["Clientname"]),
                    DPCode = bllBase.String(dataRow["DPCode"]),
                    DPID = bllBase.String(dataRow["DPID"]),
                    DPCodeandID = BLLConverter.GetString(dataRow,"DPCode") + " - " + BLLConverter.GetString(dataRow,"DPID")
                }).ToList();
                return clientMasterSettDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns generic ChargeLabelPair objects with the order reversed from the other lookups:
        /// Str1 holds the category name and Str2 the category code.
        /// </summary>
        public List<ChargeLabelPair> GetClientPoaCategoryMaster()
        {
            try
            {
                DataTable dt = dalClientInformation.GetClientPoaCategoryMaster();
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                List<ChargeLabelPair> clientPoaDt = dt.AsEnumerable().Select(dataRow => new ChargeLabelPair
                {
                    Str1 = bllBase.String(dataRow["cpoacategoryname"]),
                    Str2= bllBase.String(dataRow["cpoacategorycode"])
                }).ToList();
                return clientPoaDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Forwards only CXmlData in a fresh Model.ClientDetailsSC. It then maps table 0 to
        /// template codes and table 1 to nominee authorisation modes.
        /// </summary>
        public OrderResponse GetClientTemplate(int a, string codetype, Model.ClientDetailsSC objclientdetailsc)
        {
            DataSet ds;
            try
            {
                Model.ClientDetailsSC cdsc = new Model.ClientDetailsSC();
                cdsc.CXmlData = objclientdetailsc.CXmlData;
                ds = dalClientInformation.GetClientTemplate(cdsc);
                // Null is returned only when the DataSet has no tables at all. Any non-empty set
                // must hold at least two tables, because indexes 0 and 1 are read without
                // checking.
                if (ds.Tables.Count == 0)
                {
                    return null;
                }
                OrderResponse clientData = new OrderResponse();
                // Each template row keeps only CTEMPLATECODE, read with BLLConverter.GetString.
                clientData.Table0 = ds.Tables[0].AsEnumerable().Select(dataRow => new ClientSpecificTemplateMasterSC
                {
                    CTEMPLATECODE = BLLConverter.GetString(dataRow, "CTEMPLATECODE")
                }).ToList();

                // Table 1 supplies the nominee authorisation code and description pairs in the
                // same OrderResponse.
                clientData.Table1 = ds.Tables[1].AsEnumerable().Select(dataRow => new NomineeauthmodeSC
                {
                    cnomineeauthcode = BLLConverter.GetString(dataRow, "cnomineeauthcode"),
                    cnomineeauthdesc = BLLConverter.GetString(dataRow, "cnomineeauthdesc")
                }).ToList();
                return clientData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds an OrderResponse from tables 4 to 8 of the returned DataSet; tables 0 to 3 are
        /// not read here. A set with at least one but fewer than nine tables throws on the first
        /// missing index.
        /// </summary>
        public OrderResponse GetClientDetailSpanBroker(string a, Model.ClientDetailsSC objclientdetailsc)
        {
            try
            {
                Model.ClientDetailsSC cdsc = new Model.ClientDetailsSC();
                cdsc.CXmlData = objclientdetailsc.CXmlData;
                DataSet ds = dalClientInformation.GetClientDetailSpanBroker(cdsc);

                if (ds.Tables.Count == 0)
                {
                    return null;
                }
                OrderResponse clientDetails = new OrderResponse();
                // Each span-charge row checks Columns.Contains first. A missing column, or a null
                // from StringWithoutTrim, becomes "", and surrounding whitespace is kept.
                clientDetails.OtherDetails = ds.Tables[4].AsEnumerable().Select(dataRow =>
                {
                    OtherDetailsSC i = new OtherDetailsSC();
                    i.Cspanchargecode = ds.Tables[4].Columns.Contains("cspanchargecode") ? bllBase.StringWithoutTrim(dataRow["cspanchargecode"]) ?? "" : "";
                    return i;
                }).ToList();

                // Keeps only income rows whose cyear, converted with bllBase.Decimal, is below the
                // current year, so the current and later years are dropped. The rest are sorted
                // newest first by comparing the year strings, which matches numeric order for
                // four-digit years.
                clientDetails.OtherIncomeDetails = ds.Tables[5].AsEnumerable().Where(x=>bllBase.Decimal(x.Field<string>("cyear")) < DateTime.Now.Year).OrderByDescending(x => x.Field<string>("cyear")).Select(dataRow =>
                {
                    OtherIncomeDetailsSC x = new OtherIncomeDetailsSC();
                    // The two flags go through bllBase.Bool, and all other fields stay strings.
                    x.Cbankrupt = bllBase.Bool(dataRow["cbankrupt"]);
                    x.Cappearedbefore = bllBase.Bool(dataRow["cappearedbefore"]);
                    x.Cyear = bllBase.String(dataRow["cyear"]);
                    // Several properties read columns with different names: Ctotalasset from
                    // cnettotalasset, Cusdollartxt from ClientNEstdnetworthcode, and Cjobtitle
                    // from cclientwrkprofcode.
                    x.Ctotalasset = bllBase.String(dataRow["cnettotalasset"]);
                    x.cincomebracket = bllBase.String(dataRow["cincomebracket"]);
                    x.Cusdollartxt = bllBase.String(dataRow["ClientNEstdnetworthcode"]);
                    x.Cjobtitle = bllBase.String(dataRow["cclientwrkprofcode"]);
                    x.Cyear = bllBase.String(dataRow["cyear"]);
                    x.ccmtyprofcategcode = bllBase.String(dataRow["ccmtyprofcategcode"]);
                    x.Cprefixkin = bllBase.String(dataRow["cprefixkin"]);
                    x.Ckinname = bllBase.String(dataRow["ckinname"]);

                    return x;
                }).ToList();

                // Takes at most the two newest earlier years from the sorted list. Max and Min
                // below compare these year strings.
                var otherIncomecount = clientDetails.OtherIncomeDetails.Take(2).ToList();
                var maxYear = otherIncomecount.Max(item => item.Cyear);
                var minYear = otherIncomecount.Min(item => item.Cyear);

                // The DALComCode instance is created on every call, but it is used only when a
                // placeholder year is added.
                DALComCode da = new DALComCode();
                // The gap check runs only when each of the taken entries has a non-null
                // four-character year, so a malformed year skips the placeholder entirely.
                if (otherIncomecount.Count(item => item.Cyear == null || item.Cyear.Length != 4) == 0)
                {
                    // If the two newest years are more than one apart, a placeholder is added. For
                    // example, values 3 apart give 3 > 1 and add an entry, while values 1 apart
                    // add none. With a single entry, max equals min, so nothing is added.
                    if (bllBase.Int32(maxYear) - bllBase.Int32(minYear) > 1)
                    {
                        // The placeholder has only Cyear, from GetPreviousYear, and
                        // ccmtyprofcategcode set. Every other field keeps its default.
                        OtherIncomeDetailsSC otherIncomeDetails = new OtherIncomeDetailsSC();
                        otherIncomeDetails.Cyear = da.GetPreviousYear();
                        otherIncomeDetails.ccmtyprofcategcode = "1000";
                        // The placeholder is appended after the sorted rows, so it sits at the end
                        // rather than in year order.
                        clientDetails.OtherIncomeDetails.Add(otherIncomeDetails);
                    }

                }

                // Tables 6, 7 and 8 share the cdealercode and cdealername columns but fill three
                // different model types. Missing columns and nulls become "" here too.
                clientDetails.BrokCarryCodeMaster = ds.Tables[6].AsEnumerable().Select(dataRow =>
                {
                    BrokCarryCodeMasterSC x = new BrokCarryCodeMasterSC();
                    x.BrokCode = ds.Tables[6].Columns.Contains("cdealercode") ? bllBase.StringWithoutTrim(dataRow["cdealercode"]) ?? "" : "";
                    x.BrokName = ds.Tables[6].Columns.Contains("cdealername") ? bllBase.StringWithoutTrim(dataRow["cdealername"]) ?? "" : "";
                    return x;
                }).ToList();

                // Turnover brokerage codes come from table 7 with the same guarded, untrimmed
                // reads as table 6.
                clientDetails.BrokTurnCodeMaster = ds.Tables[7].AsEnumerable().Select(dataRow =>
                {
                    BrokTurnCodeMasterSC x = new BrokTurnCodeMasterSC();
                    x.TurnbrokCode = ds.Tables[7].Columns.Contains("cdealercode") ? bllBase.StringWithoutTrim(dataRow["cdealercode"]) ?? "" : "";
                    x.TurnbrokName = ds.Tables[7].Columns.Contains("cdealername") ? bllBase.StringWithoutTrim(dataRow["cdealername"]) ?? "" : "";
                    return x;
                }).ToList();

                // Extra brokerage codes come from table 8. The empty object initializer has no
                // effect, since both fields are set on the lines that follow.
                clientDetails.BrokExtraCodeMaster = ds.Tables[8].AsEnumerable().Select(dataRow =>
                {
                    BrokExtraCodeMasterSC x = new BrokExtraCodeMasterSC() { };
                    x.ExtraCode = ds.Tables[8].Columns.Contains("cdealercode") ? bllBase.StringWithoutTrim(dataRow["cdealercode"]) ?? "" : "";
                    x.ExtraName = ds.Tables[8].Columns.Contains("cdealername") ? bllBase.StringWithoutTrim(dataRow["cdealername"]) ?? "" : "";
                    return x;
                }).ToList();

                return clientDetails;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
	}
}
