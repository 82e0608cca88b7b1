/*
 * Converts DataTables of master and detail rows into typed Model lists, with one private helper
 * per row shape. Each helper starts from an empty list. If the table is not null, it maps every
 * DataRow to a new model object by reading string columns named after the members of a matching
 * _enum type, then materialises the result with ToList. Some helpers then append one entry whose
 * fields are all empty strings, so their list always ends with a blank choice; the rest return
 * exactly the mapped rows. The helpers share no fields and never call each other, so they can run
 * in any order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Model;
using AldeRia;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {

        #region Other code 


        /// <summary>
        /// Returns one object per row, in row order, then one extra object whose code and name are
        /// both empty strings. A table with 3 rows yields 4 items, and a null table yields a list
        /// holding only the blank item. Column names come from getIntroducerMasterSC_enum member
        /// names through ToString. Renaming an enum member therefore changes which column is read,
        /// and a column absent from the table makes Field throw.
        /// </summary>
        private List<getIntroducerMasterSC> GetIntroducerMasters(DataTable getIntroducerMasterSC)
        {
            List<getIntroducerMasterSC> getIntroducerMasterSCList = new List<getIntroducerMasterSC>();
            try
            {
                // The null check guards only the mapping; when it is skipped the list stays empty
                // and the blank item below is still added. Field<string> gives null for a DBNull
                // cell and throws InvalidCastException for a column that does not hold strings, so
                // every mapped column must be string-typed.
                if (getIntroducerMasterSC != null)
                    getIntroducerMasterSCList = getIntroducerMasterSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.getIntroducerMasterSC()
                        {
                            CIntroducercode = x.Field<string>(getIntroducerMasterSC_enum.CIntroducercode.ToString()),
                            CIntroducername = x.Field<string>(getIntroducerMasterSC_enum.CIntroducername.ToString())
                        }).ToList();

                // Added after the mapped rows, so the blank item is always last; a non-null table
                // with 0 rows still produces a one-item list.
                getIntroducerMasterSCList.Add(new Model.getIntroducerMasterSC()
                {
                    CIntroducercode = "",
                    CIntroducername = ""
                });

                return getIntroducerMasterSCList;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Maps relationship groups the same way as GetIntroducerMasters. Each row becomes a code
        /// and name pair read through getRelationshipGroupSC_enum names. A blank pair is appended
        /// whether or not the table was null.
        /// </summary>
        private List<getRelationshipGroupSC> GetRelationshipGroups(DataTable getRelationshipGroupSC)
        {
            List<getRelationshipGroupSC> getRelationshipGroupSCList = new List<getRelationshipGroupSC>();
            try
            {
                if (getRelationshipGroupSC != null)
                    getRelationshipGroupSCList = getRelationshipGroupSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.getRelationshipGroupSC()
                        {
                            CRelationshipcode = x.Field<string>(getRelationshipGroupSC_enum.CRelationshipcode.ToString()),
                            CRelationshipname = x.Field<string>(getRelationshipGroupSC_enum.CRelationshipname.ToString())
                        }).ToList();
                // The blank pair goes last; 0 rows or a null table give exactly one item.
                getRelationshipGroupSCList.Add(new Model.getRelationshipGroupSC()
                {
                    CRelationshipcode = "",
                    CRelationshipname = ""
                });
                return getRelationshipGroupSCList;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Maps investor groups to CInvestorcode and CInvestorname pairs through
        /// getInvestorGroupSC_enum column names. A trailing blank pair follows in every case.
        /// </summary>
        private List<getInvestorGroupSC> GetInvestorGroups(DataTable getInvestorGroupSC)
        {
            List<getInvestorGroupSC> getInvestorGroupSCList = new List<getInvestorGroupSC>();
            try
            {
                if (getInvestorGroupSC != null)
                    getInvestorGroupSCList = getInvestorGroupSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.getInvestorGroupSC()
                        {
                            CInvestorcode = x.Field<string>(getInvestorGroupSC_enum.CInvestorcode.ToString()),
                            CInvestorname = x.Field<string>(getInvestorGroupSC_enum.CInvestorname.ToString())
                        }).ToList();
                // Appended unconditionally, so the count is always rows plus one: 4 rows give 5
                // items.
                getInvestorGroupSCList.Add(new Model.getInvestorGroupSC()
                {
                    CInvestorcode = "",
                    CInvestorname = ""
                });
                return getInvestorGroupSCList;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Maps POA category rows to CPoacategorycode and CPoacategoryname through
        /// getPOACategorySC_enum names. A blank category follows, even when the table is null.
        /// </summary>
        private List<getPOACategorySC> GetPoaCategories(DataTable getPOACategorySC)
        {
            List<getPOACategorySC> getPOACategorySCList = new List<getPOACategorySC>();
            try
            {
                if (getPOACategorySC != null)
                    getPOACategorySCList = getPOACategorySC.Rows.Cast<DataRow>()
                        .Select(x => new Model.getPOACategorySC()
                        {
                            CPoacategorycode = x.Field<string>(getPOACategorySC_enum.CPoacategorycode.ToString()),
                            CPoacategoryname = x.Field<string>(getPOACategorySC_enum.CPoacategoryname.ToString())
                        }).ToList();

                // The blank category sits after all mapped rows, never before them.
                getPOACategorySCList.Add(new Model.getPOACategorySC()
                {
                    CPoacategorycode = "",
                    CPoacategoryname = ""
                });
                return getPOACategorySCList;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Maps client code, name and branch code from each row and appends a client whose three
        /// fields are empty strings. A table of 5 clients returns 6 entries, and a null table
        /// returns one blank client. The column names come from ClientDetailSC_enum.
        /// </summary>
        private List<ClientDetailSC> GetClientDetails(DataTable ClientDetailSC)
        {
            List<ClientDetailSC> ClientDetailSCList = new List<ClientDetailSC>();
            try
            {
                if (ClientDetailSC != null)
                    ClientDetailSCList = ClientDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ClientDetailSC()
                        {
                            Clientcode = x.Field<string>(ClientDetailSC_enum.Clientcode.ToString()),
                            Clientname = x.Field<string>(ClientDetailSC_enum.Clientname.ToString()),
                            Branchcode = x.Field<string>(ClientDetailSC_enum.Branchcode.ToString()),
                        }).ToList();

                // Branchcode is blanked as well, so the appended client carries no branch.
                ClientDetailSCList.Add(new Model.ClientDetailSC()
                {
                    Clientcode = "",
                    Clientname = "",
                    Branchcode = ""
                });
                return ClientDetailSCList;

            }
            finally
            {
            }
        }

        /// <summary>
        /// Adds no blank entry, unlike the helpers above. The result holds exactly one object per
        /// row, carrying the client type code and four identifier strings. It is empty when the
        /// table is null or has no rows.
        /// </summary>
        private List<GetLabelidentifierSC> GetLabelIdentifiers(DataTable GetLabelidentifierSC)
        {
            List<GetLabelidentifierSC> GetLabelidentifierSCList = new List<GetLabelidentifierSC>();
            try
            {
                // Five columns are read per row, and each must exist and hold strings, or Field
                // throws during ToList.
                if (GetLabelidentifierSC != null)
                    GetLabelidentifierSCList = GetLabelidentifierSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.GetLabelidentifierSC()
                        {
                            Cclienttypecode = x.Field<string>(GetLabelidentifierSC_enum.Cclienttypecode.ToString()),
                            Cidentifier1 = x.Field<string>(GetLabelidentifierSC_enum.Cidentifier1.ToString()),
                            Cidentifier2 = x.Field<string>(GetLabelidentifierSC_enum.Cidentifier2.ToString()),
                            Cidentifier3 = x.Field<string>(GetLabelidentifierSC_enum.Cidentifier3.ToString()),
                            Cidentifier4 = x.Field<string>(GetLabelidentifierSC_enum.Cidentifier4.ToString())

                        }).ToList();

            }
            finally
            {
            }

            return GetLabelidentifierSCList;
        }

        /// <summary>
        /// Maps beneficiary rows: account number, account type code, three name parts, bank code,
        /// MICR number and NEFT code. The column names come from getBenMasterDetail_enum, whose
        /// name differs from the model type getBenMasterDetailSC, so a column rename must be made
        /// in that enum. No blank entry is appended, so a null table gives an empty list.
        /// </summary>
        private List<getBenMasterDetailSC> GetBenMasterDetails(DataTable getBenMasterDetail)
        {
            List<getBenMasterDetailSC> getBenMasterDetailList = new List<getBenMasterDetailSC>();
            try
            {
                if (getBenMasterDetail != null)
                    getBenMasterDetailList = getBenMasterDetail.Rows.Cast<DataRow>()
                        .Select(x => new Model.getBenMasterDetailSC()
                        {
                            Cbenaccountno = x.Field<string>(getBenMasterDetail_enum.Cbenaccountno.ToString()),
                            Cbenbankacctypecode = x.Field<string>(getBenMasterDetail_enum.Cbenbankacctypecode.ToString()),
                            CBenefiName1 = x.Field<string>(getBenMasterDetail_enum.CBenefiName1.ToString()),
                            CBenefiName2 = x.Field<string>(getBenMasterDetail_enum.CBenefiName2.ToString()),
                            CBenefiName3 = x.Field<string>(getBenMasterDetail_enum.CBenefiName3.ToString()),
                            Cbenbankcode = x.Field<string>(getBenMasterDetail_enum.Cbenbankcode.ToString()),
                            Cbenmicrno = x.Field<string>(getBenMasterDetail_enum.Cbenmicrno.ToString()),
                            BenNEFTCode = x.Field<string>(getBenMasterDetail_enum.BenNEFTCode.ToString()),

                        }).ToList();


            }
            finally
            {
            }

            return getBenMasterDetailList;
        }

        /// <summary>
        /// Maps bank rows to nine string fields (bank code, name, MICR number, account number,
        /// account type code, IFSC code and three name parts) through BankMasterDetailSC_enum. It
        /// appends nothing, so the count equals the row count and a null table gives an empty list.
        /// </summary>
        private List<BankMasterDetailSC> GetBankMasterDetails(DataTable BankMasterDetailSC)
        {
            List<BankMasterDetailSC> BankMasterDetailSCList = new List<BankMasterDetailSC>();
            try
            {
                if (BankMasterDetailSC != null)
                    BankMasterDetailSCList = BankMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.BankMasterDetailSC()
                        {
                            CBankCode = x.Field<string>(BankMasterDetailSC_enum.CBankCode.ToString()),
                            CBankName = x.Field<string>(BankMasterDetailSC_enum.CBankName.ToString()),
                            CBankMICRNo = x.Field<string>(BankMasterDetailSC_enum.CBankMICRNo.ToString()),
                            CBankaccno = x.Field<string>(BankMasterDetailSC_enum.CBankaccno.ToString()),
                            Cbankacctypecode = x.Field<string>(BankMasterDetailSC_enum.Cbankacctypecode.ToString()),
                            CIfsccode = x.Field<string>(BankMasterDetailSC_enum.CIfsccode.ToString()),
                            Cfirstname = x.Field<string>(BankMasterDetailSC_enum.Cfirstname.ToString()),
                            Cmiddlename = x.Field<string>(BankMasterDetailSC_enum.Cmiddlename.ToString()),
                            Clastname = x.Field<string>(BankMasterDetailSC_enum.Clastname.ToString()),
                        }).ToList();

            }
            finally
            {
            }


            return BankMasterDetailSCList;

        }

        /// <summary>
        /// Maps DP rows to Cdpcode and Cdpname pairs through DPMasterDetailSC_enum. There is no
        /// trailing blank entry.
        /// </summary>
        private List<DPMasterDetailSC> GetDpMasterDetails(DataTable DPMasterDetailSC)
        {
            List<DPMasterDetailSC> DPMasterDetailSCList = new List<DPMasterDetailSC>();
            try
            {
                if (DPMasterDetailSC != null)
                    DPMasterDetailSCList = DPMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.DPMasterDetailSC()
                        {
                            Cdpcode = x.Field<string>(DPMasterDetailSC_enum.Cdpcode.ToString()),
                            Cdpname = x.Field<string>(DPMasterDetailSC_enum.Cdpname.ToString()),
                        }).ToList();

            }
            finally
            {
            }

            return DPMasterDetailSCList;
        }

        /// <summary>
        /// Handles the null case differently from the group helpers: the blank entry is added only
        /// inside the null check. A null table gives an empty list, a non-null table with 0 rows
        /// gives one blank entry, and 2 rows give 3 entries.
        /// </summary>
        private List<NSDLMasterDetailSC> GetNsdlMasterDetails(DataTable NSDLMasterDetailSC)
        {
            List<NSDLMasterDetailSC> NSDLMasterDetailSCList = new List<NSDLMasterDetailSC>();
            try
            {
                if (NSDLMasterDetailSC != null)
                {
                    // Nsdpcode and Nsdpid are both read as strings, so the table must supply them
                    // as string columns.
                    NSDLMasterDetailSCList = NSDLMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.NSDLMasterDetailSC()
                        {
                            Nsdpcode = x.Field<string>(NSDLMasterDetailSC_enum.Nsdpcode.ToString()),
                            Nsdpid = x.Field<string>(NSDLMasterDetailSC_enum.Nsdpid.ToString()),
                        }).ToList();

                    // The trailing blank Nsdpcode/Nsdpid pair is added only for a non-null table
                    // and always sits last.
                    NSDLMasterDetailSCList.Add(new Model.NSDLMasterDetailSC()
                    {
                        Nsdpcode = "",
                        Nsdpid = "",
                    });
                }
            }
            finally
            {

            }
            return NSDLMasterDetailSCList;
        }

        /// <summary>
        /// Treats null versus empty the same way as GetNsdlMasterDetails, for Csdpcode and Csdpid
        /// pairs. A null table gives no items, and any non-null table gives its rows plus one blank
        /// pair.
        /// </summary>
        private List<CDSLMasterDetailSC> GetCdslMasterDetails(DataTable CDSLMasterDetailSC)
        {
            List<CDSLMasterDetailSC> CDSLMasterDetailSCList = new List<CDSLMasterDetailSC>();
            try
            {
                if (CDSLMasterDetailSC != null)
                {
                    CDSLMasterDetailSCList = CDSLMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.CDSLMasterDetailSC()
                        {
                            Csdpcode = x.Field<string>(CDSLMasterDetailSC_enum.Csdpcode.ToString()),
                            Csdpid = x.Field<string>(CDSLMasterDetailSC_enum.Csdpid.ToString()),
                        }).ToList();

                    // Added inside the null check, so callers never see a lone blank pair when the
                    // table was null.
                    CDSLMasterDetailSCList.Add(new Model.CDSLMasterDetailSC()
                    {
                        Csdpcode = "",
                        Csdpid = "",
                    });
                }

            }
            finally
            {

            }
            return CDSLMasterDetailSCList;
        }

        /// <summary>
        /// Maps exchange rows to the exchange code plus Ccmbcode and Ccmbname through
        /// ExchMasterDetailSC_enum. No blank entry is appended, so the count equals the row count.
        /// </summary>
        private List<ExchMasterDetailSC> GetExchMasterDetails(DataTable ExchMasterDetailSC)
        {
            List<ExchMasterDetailSC> ExchMasterDetailSCList = new List<ExchMasterDetailSC>();
            try
            {
                if (ExchMasterDetailSC != null)
                    ExchMasterDetailSCList = ExchMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ExchMasterDetailSC()
                        {
                            Cexchcode = x.Field<string>(ExchMasterDetailSC_enum.Cexchcode.ToString()),
                            Ccmbcode = x.Field<string>(ExchMasterDetailSC_enum.Ccmbcode.ToString()),
                            Ccmbname = x.Field<string>(ExchMasterDetailSC_enum.Ccmbname.ToString()),

                        }).ToList();

            }
            finally
            {
            }

            return ExchMasterDetailSCList;
        }

        /// <summary>
        /// Reads only Cproductcode from each row; any other properties of ProductMasterDetailSC
        /// keep the values the type gives them on construction. It appends nothing, and a null
        /// table gives an empty list.
        /// </summary>
        private List<ProductMasterDetailSC> GetProductMasterDetails(DataTable ProductMasterDetailSC)
        {
            List<ProductMasterDetailSC> ProductMasterDetailSCList = new List<ProductMasterDetailSC>();
            try
            {
                if (ProductMasterDetailSC != null)
                    ProductMasterDetailSCList = ProductMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ProductMasterDetailSC()
                        {
                            Cproductcode = x.Field<string>(ProductMasterDetailSC_enum.Cproductcode.ToString()),


                        }).ToList();


            }
            finally
            {
            }

            return ProductMasterDetailSCList;
        }

        /// <summary>
        /// Builds ClientDetailSC objects like GetClientDetails, but fills only Clientname and
        /// leaves Clientcode and Branchcode unset. It appends no blank client. Only the Clientname
        /// column has to exist, so a table without code or branch columns maps without error here.
        /// </summary>
        private List<ClientDetailSC> GetClientSummaries(DataTable ClientDetailSC)
        {
            List<ClientDetailSC> ClientDetailSCList = new List<ClientDetailSC>();
            try
            {
                if (ClientDetailSC != null)
                    ClientDetailSCList = ClientDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ClientDetailSC()
                        {
                            Clientname = x.Field<string>(ClientDetailSC_enum.Clientname.ToString())

                        }).ToList();
            }
            finally
            {
            }

            return ClientDetailSCList;
        }

        /// <summary>
        /// Maps broker rows to Cbrokcode and Cbrokname through BrokMasterDetailSC_enum. No blank
        /// entry is appended.
        /// </summary>
        private List<BrokMasterDetailSC> GetBrokerMasterDetails(DataTable BrokMasterDetailSC)
        {
            List<BrokMasterDetailSC> BrokMasterDetailSCList = new List<BrokMasterDetailSC>();
            try
            {
                if (BrokMasterDetailSC != null)
                    BrokMasterDetailSCList = BrokMasterDetailSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.BrokMasterDetailSC()
                        {
                            Cbrokcode = x.Field<string>(BrokMasterDetailSC_enum.Cbrokcode.ToString()),
                            Cbrokname = x.Field<string>(BrokMasterDetailSC_enum.Cbrokname.ToString()),
                        }).ToList();

            }
            finally
            {
            }

            return BrokMasterDetailSCList;
        }

        /// <summary>
        /// Maps Clientcode and Clientname through ClientBranchMasterSC_enum rather than
        /// ClientDetailSC_enum, so the two enums can name columns independently. It reads no branch
        /// column and appends no blank entry.
        /// </summary>
        private List<ClientBranchMasterSC> GetClientBranchMasters(DataTable ClientBranchMasterSC)
        {
            List<ClientBranchMasterSC> ClientBranchMasterSCList = new List<ClientBranchMasterSC>();
            try
            {
                if (ClientBranchMasterSC != null)
                    ClientBranchMasterSCList = ClientBranchMasterSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ClientBranchMasterSC()
                        {
                            Clientcode = x.Field<string>(ClientBranchMasterSC_enum.Clientcode.ToString()),
                            Clientname = x.Field<string>(ClientBranchMasterSC_enum.Clientname.ToString()),
                        }).ToList();

            }
            finally
            {
            }

            return ClientBranchMasterSCList;
        }

        /// <summary>
        /// Maps Familycode and Familyname pairs through ClientFamilyMasterSC_enum and then appends
        /// a blank family. A null table therefore yields one item, and 3 rows yield 4.
        /// </summary>
        private List<ClientFamilyMasterSC> GetClientFamilyMasters(DataTable ClientFamilyMasterSC)
        {
            List<ClientFamilyMasterSC> ClientFamilyMasterSCList = new List<ClientFamilyMasterSC>();
            try
            {
                if (ClientFamilyMasterSC != null)
                    ClientFamilyMasterSCList = ClientFamilyMasterSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ClientFamilyMasterSC()
                        {
                            Familycode = x.Field<string>(ClientFamilyMasterSC_enum.Familycode.ToString()),
                            Familyname = x.Field<string>(ClientFamilyMasterSC_enum.Familyname.ToString()),
                        }).ToList();

                // Added outside the null check, unlike the NSDL and CDSL helpers, so the blank
                // family is present even for a null table.
                ClientFamilyMasterSCList.Add(new Model.ClientFamilyMasterSC()
                {
                    Familycode = "",
                    Familyname = ""
                });
            }
            finally
            {
            }
            return ClientFamilyMasterSCList;
        }

        /// <summary>
        /// Reads the same two broker columns as GetBrokerMasterDetails, but builds BrokCodeMasterSC
        /// objects and takes its column names from BrokCodeMasterSC_enum. No blank entry is
        /// appended.
        /// </summary>
        private List<BrokCodeMasterSC> GetBrokerCodeMasters(DataTable BrokCodeMasterSC)
        {
            List<BrokCodeMasterSC> BrokCodeMasterSCList = new List<BrokCodeMasterSC>();
            try
            {
                if (BrokCodeMasterSC != null)
                    BrokCodeMasterSCList = BrokCodeMasterSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.BrokCodeMasterSC()
                        {
                            Cbrokcode = x.Field<string>(BrokCodeMasterSC_enum.Cbrokcode.ToString()),
                            Cbrokname = x.Field<string>(BrokCodeMasterSC_enum.Cbrokname.ToString()),
                        }).ToList();

            }
            finally
            {
            }

            return BrokCodeMasterSCList;
        }

        /// <summary>
        /// Maps ShortFallCode and ShortFallName pairs through ShortFallMasterSC_enum. It adds no
        /// blank entry, so a null table or 0 rows give an empty list.
        /// </summary>
        private List<ShortFallMasterSC> GetShortFallMasters(DataTable ShortFallMasterSC)
        {
            List<ShortFallMasterSC> ShortFallMasterSCList = new List<ShortFallMasterSC>();
            try
            {
                if (ShortFallMasterSC != null)
                    ShortFallMasterSCList = ShortFallMasterSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.ShortFallMasterSC()
                        {
                            ShortFallCode = x.Field<string>(ShortFallMasterSC_enum.ShortFallCode.ToString()),
                            ShortFallName = x.Field<string>(ShortFallMasterSC_enum.ShortFallName.ToString()),
                        }).ToList();

            }
            finally
            {
            }

            return ShortFallMasterSCList;
        }

        /// <summary>
        /// Reads the single Cspanchargecode column from each row, then appends an entry with an
        /// empty Cspanchargecode. A null table yields one item, and 2 rows yield 3.
        /// </summary>
        private List<OtherDetailsSC> GetOtherDetails(DataTable OtherDetailsSC)
        {
            List<OtherDetailsSC> OtherDetailsSCList = new List<OtherDetailsSC>();
            try
            {
                if (OtherDetailsSC != null)
                    OtherDetailsSCList = OtherDetailsSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.OtherDetailsSC()
                        {
                            Cspanchargecode = x.Field<string>(OtherDetailsSC_enum.Cspanchargecode.ToString()),
                        }).ToList();

                // Appended unconditionally, so the blank span charge code is always the last
                // element.
                OtherDetailsSCList.Add(new Model.OtherDetailsSC()
                {
                    Cspanchargecode = "",
                });
            }
            finally
            {
            }
            return OtherDetailsSCList;
        }

        /// <summary>
        /// Maps carry broker rows to Cbrokcode and Cbrokname through BrokCarryCodeMasterSC_enum,
        /// building BrokCarryCodeMasterSC objects. It appends nothing, so the count equals the row
        /// count and a null table gives an empty list.
        /// </summary>
        private List<BrokCarryCodeMasterSC> GetBrokerCarryCodeMasters(DataTable BrokCarryCodeMasterSC)
        {
            List<BrokCarryCodeMasterSC> BrokCarryCodeMasterSCList = new List<BrokCarryCodeMasterSC>();
            try
            {
                if (BrokCarryCodeMasterSC != null)
                    BrokCarryCodeMasterSCList = BrokCarryCodeMasterSC.Rows.Cast<DataRow>()
                        .Select(x => new Model.BrokCarryCodeMasterSC()
                        {
                            Cbrokcode = x.Field<string>(BrokCarryCodeMasterSC_enum.Cbrokcode.ToString()),
                            Cbrokname = x.Field<string>(BrokCarryCodeMasterSC_enum.Cbrokname.ToString()),
                        }).ToList();

            }
            finally
            {
            }

            return BrokCarryCodeMasterSCList;
        }



        #endregion

    }




}
