/*
 * Turns client back-office query results into packaged payloads. Each public get method asks a new
 * DAL.dalBackOffice, built with the stored user object, for one or more DataTables. A private
 * converter maps each table into a list of Model objects, and the result of Compressor.Execute
 * comes back as a Model.clsZipFile. Methods with several queries first turn each list into a byte
 * array with Compressor.ExeByte and gather the arrays in a fixed order through
 * Compressor.AddCollection. Every converter returns null for a null table and an empty list for a
 * table without rows. The only shared state is the user object set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Derives from BLL.BllDisposable. Its only field is the user object. Each query opens its own
    /// dalBackOffice, and its result is converted and packaged before the get method returns, so
    /// nothing from one call is kept for the next. Calls on one instance can therefore come in any
    /// order and any number of times.
    /// </summary>
    public class bllBackOffice : BLL.BllDisposable
    {
        #region Private Variables..

        /// <summary>
        /// User context handed unchanged to every dalBackOffice this class creates. It is set only
        /// in the constructor, so every query made through one instance runs under the same user. A
        /// null value is stored as given and reaches each DAL constructor as null, because nothing
        /// here checks it.
        /// </summary>
        private Model.modUser CurrUserObj;

        #endregion

        /// <summary>
        /// Only stores the caller's user object. No query runs at construction, so creating an
        /// instance costs nothing until one of the get methods is called.
        /// </summary>
        public bllBackOffice(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region Client Master
        #region converter..

        /// <summary>
        /// Maps the main back-office query result into LDBackOfficeISC objects. It fills only the
        /// back-office code, terminal, firm, branch, prefix, subgroup, cheque print name, family
        /// and group text fields. The address and contact fields of the same model stay at their
        /// defaults here; LDBackOfficeISCConverterGrid fills those. getBackOfficeI runs both
        /// converters on the same model type and packages the two lists next to each other.
        /// </summary>
        private List<Model.LDBackOfficeISC> LDBackOfficeISCConverter(System.Data.DataTable dt)
        {
            // Starts as null so that a null table comes back as null rather than as an empty list.
            // Callers hand the result straight to Compressor, which can therefore receive null, an
            // empty list or a filled list.
            List<Model.LDBackOfficeISC> oList = null;

            if (dt != null)
            {
                // The Select is lazy, and the ToList at the end forces every row to be read inside
                // this method. A column the table lacks therefore makes the DataRow indexer throw
                // here, not later inside Compressor. A table with zero rows looks up no column at
                // all, so it yields an empty list even if columns are missing. Every value here
                // passes through bllBase.String with its second argument true.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.LDBackOfficeISC()
                {
                    //LDBackOffice1

                    cbackoffcode = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cbackoffcode], true),
                    cterminalid = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cterminalid], true),
                    cfirmnumber = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cfirmnumber], true),
                    cbranchcode = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cbranchcode], true),
                    cbranchname = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cbranchname], true),
                    cclientprefix = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cclientprefix], true),
                    cbsewebx = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cbsewebx], true),
                    csubgroup = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.csubgroup], true),
                    cchqprintname = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cchqprintname], true),
                    cfamily = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cfamily], true),
                    cfamilyname = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cfamilyname], true),
                    cgroupname = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.cgroupname], true),

                    //END
                }).ToList();
            }

            // Returns null for a null table, or one object per row in row order otherwise. For
            // example, a table of three rows gives three LDBackOfficeISC objects, the first built
            // from row 0.
            return oList;
        }

        /// <summary>
        /// Maps the grid returned by getDebaaredGrid into LDBackOfficeISC objects with code,
        /// account name, three address lines, city, pin code, two phones and start and end dates.
        /// The branch, family and group fields that LDBackOfficeISCConverter fills are left at
        /// their defaults here, so the two lists share a type but not their filled properties.
        /// </summary>
        private List<Model.LDBackOfficeISC> LDBackOfficeISCConverterGrid(System.Data.DataTable dt)
        {
            List<Model.LDBackOfficeISC> oList = null;

            if (dt != null)
            {
                // npincode is the only numeric field in this projection and goes through
                // bllBase.Int32. dtstart and dtenddate stay text from bllBase.String, so no date
                // is parsed at this layer; whoever reads the model gets the text as the helper
                // returned it.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.LDBackOfficeISC()
                {
                    //LDBackOffice2

                    CODE = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.CODE], true),
                    ACCTNAME = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.ACCTNAME], true),
                    add1 = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.add1], true),
                    add2 = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.add2], true),
                    add3 = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.add3], true),
                    ccity = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.ccity], true),
                    npincode = BLL.bllBase.Int32(phtb[LDentity.LDBackOfficeISC.npincode]),
                    tel1 = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.tel1], true),
                    tel2 = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.tel2], true),
                    dtstart = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.dtstart], true),
                    dtenddate = BLL.bllBase.String(phtb[LDentity.LDBackOfficeISC.dtenddate], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDBackOfficeIII result into BackOfficeDataIIISC objects. These carry the
        /// individual or contact name, the agreement date, address, state, city and country,
        /// contact flags, and dealer, team, introducer and miscellaneous codes and names.
        /// getBackOfficeIII passes the list straight to Execute without wrapping it in a container.
        /// </summary>
        private List<Model.BackOfficeDataIIISC> BackOfficeDataIIISCConverter(System.Data.DataTable dt)
        {
            List<Model.BackOfficeDataIIISC> oList = null;

            if (dt != null)
            {
                // comgeoClient, cinterexch, carbitrage and cmarginal are read as integers through
                // bllBase.Int32, and everything else stays text. npincode in particular is kept as
                // a string here, while LDBackOfficeISCConverterGrid, BackOfficeIVSCConverter and
                // JointHolderConverter read their pin code columns with bllBase.Int32. A change to
                // a pin code column's type has to follow the property type each converter feeds.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.BackOfficeDataIIISC()
                {
                    //LDFeedbackTableII

                    NameIndClient = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.NameIndClient], true),
                    ContPerNonInd = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ContPerNonInd], true),
                    dtofAggrement = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.dtofAggrement], true),
                    add1 = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.add1], true),
                    add2 = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.add2], true),
                    add3 = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.add3], true),
                    Country = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.Country], true),
                    cstate = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cstate], true),
                    ccity = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ccity], true),
                    npincode = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.npincode], true),
                    cpanno = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cpanno], true),
                    ctele = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ctele], true),
                    cemail = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cemail], true),
                    cdesig = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cdesig], true),
                    comgeoClient = BLL.bllBase.Int32(phtb[LDentity.BackOfficeDataIIISC.comgeoClient]),
                    comgeoAcronym = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.comgeoAcronym], true),
                    cinterexch = BLL.bllBase.Int32(phtb[LDentity.BackOfficeDataIIISC.cinterexch]),
                    carbitrage = BLL.bllBase.Int32(phtb[LDentity.BackOfficeDataIIISC.carbitrage]),
                    cmarginal = BLL.bllBase.Int32(phtb[LDentity.BackOfficeDataIIISC.cmarginal]),
                    ccreditint = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ccreditint], true),
                    clientactive = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.clientactive], true),
                    cisdstd = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cisdstd], true),
                    ctel1 = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ctel1], true),
                    ctel2 = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ctel2], true),
                    ctel3 = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.ctel3], true),
                    cactivefax = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cactivefax], true),
                    cactivemobile = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cactivemobile], true),
                    cactivepager = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cactivepager], true),
                    cactiveemail = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cactiveemail], true),
                    cactivepan = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cactivepan], true),
                    cdealercode = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cdealercode], true),
                    cdealername = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cdealername], true),
                    cteamcode = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cteamcode], true),
                    cteamname = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cteamname], true),
                    cintrodcode = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cintrodcode], true),
                    cintroname = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cintroname], true),
                    cmiscsebirgn = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cmiscsebirgn], true),
                    cmiscreferred = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cmiscreferred], true),
                    cmiscrftpdir = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIIISC.cmiscrftpdir], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDBackOfficeII result into BackOfficeDataIISC objects. These hold passport,
        /// voter, ration card and driving licence numbers with their places and dates, the client
        /// category, email copy addresses, the stp trade and provider fields, custodian and
        /// exchange codes, and the registration and authorisation fields. Every date is kept as
        /// text.
        /// </summary>
        private List<Model.BackOfficeDataIISC> BackOfficeDataIISCConverter(System.Data.DataTable dt)
        {
            List<Model.BackOfficeDataIISC> oList = null;

            if (dt != null)
            {
                // perverify is the only field in this projection read through bllBase.Int32; every
                // other column goes through bllBase.String with true.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.BackOfficeDataIISC()
                {
                    //LDFeedbackTableI

                    cpassportno = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cpassportno], true),
                    cplaceofIssue = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cplaceofIssue], true),                    
                    dtofissue = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtofissue], true),
                    dtofexp = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtofexp], true),
                    cvoterid = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cvoterid], true),
                    cplaceofvoter = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cplaceofvoter], true),
                    dtofvoter = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtofvoter], true),
                    crationcardno = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.crationcardno], true),
                    cplaceofrationcard = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cplaceofrationcard], true),
                    dtofration = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtofration], true),
                    cdrvlicno = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cdrvlicno], true),
                    cplaceofdriving = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cplaceofdriving], true),
                    dtofdriving = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtofdriving], true),
                    dtofexpdrv = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtofexpdrv], true),
                    perverify = BLL.bllBase.Int32(phtb[LDentity.BackOfficeDataIISC.perverify]),
                    uccclientcat = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.uccclientcat], true),
                    cemailcc = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cemailcc], true),
                    cemailbcc = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cemailbcc], true),
                    stptrade = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.stptrade], true),
                    cstpprovider = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cstpprovider], true),
                    cfundsmangercd = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cfundsmangercd], true),
                    ccustodiansebi = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.ccustodiansebi], true),
                    cclientexch = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cclientexch], true),
                    cregno = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cregno], true),
                    cregplace = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cregplace], true),
                    dtplaceiss = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtplaceiss], true),
                    cregauth = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cregauth], true),
                    cauthtype = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cauthtype], true),
                    dtauth = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.dtauth], true),
                    cauthstatus = BLL.bllBase.String(phtb[LDentity.BackOfficeDataIISC.cauthstatus], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// The four brokerage converters all build BrokerageSC, but each fills a different property
        /// group. An object from this one carries only the J-prefixed exchange, book type,
        /// brokerage and product description, and the D, E and T groups stay at their defaults.
        /// getBrokerage runs it on the LDJobbingBrokerage result.
        /// </summary>
        private List<Model.BrokerageSC> BrokerageSCConverterBP(System.Data.DataTable dt)
        {
            List<Model.BrokerageSC> oList = null;

            if (dt != null)
            {
                // All four J fields are text, so brokerage rates arrive as strings and no numeric
                // conversion happens here.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.BrokerageSC()
                {
                    //LDJobbingBrokerage

                    Jexchange = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Jexchange], true),
                    Jbookttype = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Jbookttype], true),
                    Jbrokerage = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Jbrokerage], true),
                    Jproddesc = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Jproddesc], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Fills only the D-prefixed group of BrokerageSC from the LDDeliveryBrokerage result. The
        /// J, E and T groups of each object stay at their defaults, so this list and the jobbing
        /// list can only be told apart by which properties are set and by their position in the
        /// container.
        /// </summary>
        private List<Model.BrokerageSC> BrokerageSCConverterUSP(System.Data.DataTable dt)
        {
            List<Model.BrokerageSC> oList = null;

            if (dt != null)
            {
                // Each row gives one BrokerageSC with Dexchange, Dbookttype, Dbrokerage and
                // Dproddesc set, read by the matching LDentity.BrokerageSC constants.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.BrokerageSC()
                {
                    //LDDeliveryBrokerage

                    Dexchange = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Dexchange], true),
                    Dbookttype = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Dbookttype], true),
                    Dbrokerage = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Dbrokerage], true),
                    Dproddesc = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Dproddesc], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Fills the extra-brokerage group of BrokerageSC from the LDExtraBrokerage result.
        /// Exchange, book type and product description use E-prefixed properties, but the brokerage
        /// value goes into Zalrifenage, read by the column constant of the same name. Code that
        /// reads this list must therefore look at Zalrifenage for that value.
        /// </summary>
        private List<Model.BrokerageSC> BrokerageSCConverterPP(System.Data.DataTable dt)
        {
            List<Model.BrokerageSC> oList = null;

            if (dt != null)
            {
                // The E group and Zalrifenage are the only properties set; everything else on the
                // object, including the J, D and T groups, keeps its default.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.BrokerageSC()
                {
                    //LDExtraBrokerage

                    Eexchange = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Eexchange], true),
                    Ebookttype = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Ebookttype], true),
                    Zalrifenage = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Zalrifenage], true),
                    Eproddesc = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Eproddesc], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Fills only the T-prefixed group of BrokerageSC from the LDTurnOverBrokerage result. Its
        /// list is the fourth and last array that getBrokerage packages.
        /// </summary>
        private List<Model.BrokerageSC> BrokerageSCConverterUSII(System.Data.DataTable dt)
        {
            List<Model.BrokerageSC> oList = null;

            if (dt != null)
            {
                // Texchange, Tbookttype, Tbrokerage and Tproddesc are all read as text through
                // bllBase.String with true.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.BrokerageSC()
                {
                    //LDTurnOverBrokerage

                    Texchange = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Texchange], true),
                    Tbookttype = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Tbookttype], true),
                    Tbrokerage = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Tbrokerage], true),
                    Tproddesc = BLL.bllBase.String(phtb[LDentity.BrokerageSC.Tproddesc], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDUserDefineDetailsII result into UserDefineDetailsIISC objects, reading
        /// cxuserdefined10 through cxuserdefined30 as text. Fields 1 to 9 are on a different model,
        /// UserDefineSC, and are filled by UserDefineSCConverterI from a different query.
        /// </summary>
        private List<Model.UserDefineDetailsIISC> UserDefineDetailsIISCConverter(System.Data.DataTable dt)
        {
            List<Model.UserDefineDetailsIISC> oList = null;

            if (dt != null)
            {
                // Each property is read by the LDentity constant with the same name, so adding a
                // field means adding it to the model, the entity constants and this projection
                // together.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.UserDefineDetailsIISC()
                {
                    //LDUserDefineDetailsII

                    cxuserdefined10 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined10], true),
                    cxuserdefined11 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined11], true),
                    cxuserdefined12 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined12], true),
                    cxuserdefined13 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined13], true),
                    cxuserdefined14 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined14], true),
                    cxuserdefined15 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined15], true),
                    cxuserdefined16 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined16], true),
                    cxuserdefined17 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined17], true),
                    cxuserdefined18 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined18], true),
                    cxuserdefined19 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined19], true),
                    cxuserdefined20 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined20], true),
                    cxuserdefined21 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined21], true),
                    cxuserdefined22 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined22], true),
                    cxuserdefined23 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined23], true),
                    cxuserdefined24 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined24], true),
                    cxuserdefined25 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined25], true),
                    cxuserdefined26 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined26], true),
                    cxuserdefined27 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined27], true),
                    cxuserdefined28 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined28], true),
                    cxuserdefined29 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined29], true),
                    cxuserdefined30 = BLL.bllBase.String(phtb[LDentity.UserDefineDetailsIISC.cxuserdefined30], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDUserDefine result into UserDefineSC, filling cxuserdefined1 to cxuserdefined9
        /// and the partner id and correspondence number fields. The exchange, book type, brokerage
        /// and product fields of the same model are left for UserDefineSCConverterII, which reads a
        /// separate grid table.
        /// </summary>
        private List<Model.UserDefineSC> UserDefineSCConverterI(System.Data.DataTable dt)
        {
            List<Model.UserDefineSC> oList = null;

            if (dt != null)
            {
                // NCORRISDNUMBER is N-prefixed but is still read with bllBase.String, so it stays
                // text like every other field here.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.UserDefineSC()
                {
                    //LDUserDefine1

                    cxuserdefined1 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined1], true),
                    cxuserdefined2 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined2], true),
                    cxuserdefined3 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined3], true),
                    cxuserdefined4 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined4], true),
                    cxuserdefined5 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined5], true),
                    cxuserdefined6 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined6], true),
                    cxuserdefined7 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined7], true),
                    cxuserdefined8 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined8], true),
                    cxuserdefined9 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.cxuserdefined9], true),
                    CPARTNERSUID = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CPARTNERSUID], true),
                    NCORRISDNUMBER = BLL.bllBase.String(phtb[LDentity.UserDefineSC.NCORRISDNUMBER], true),
                    CCORRSTDNO = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CCORRSTDNO], true),
                    CCORRTEL1 = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CCORRTEL1], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDUserDefineGrid result, queried with the second part of the split argument,
        /// into UserDefineSC objects. Each carries only the exchange, book type, brokerage and
        /// product description, and the fields set by UserDefineSCConverterI stay at their
        /// defaults.
        /// </summary>
        private List<Model.UserDefineSC> UserDefineSCConverterII(System.Data.DataTable dt)
        {
            List<Model.UserDefineSC> oList = null;

            if (dt != null)
            {
                // One object per grid row, in row order, so several exchange rows for one key
                // become several list entries.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.UserDefineSC()
                {
                    //LDUserDefine2

                    CEXCHANGE = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CEXCHANGE], true),
                    CBOOKTYPE = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CBOOKTYPE], true),
                    CBROKERAGE = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CBROKERAGE], true),
                    CPRODDESC = BLL.bllBase.String(phtb[LDentity.UserDefineSC.CPRODDESC], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDSmsInformation result into SmsInfoSC. The fields are the three sms numbers,
        /// the password and confirmation values, the individual first, middle and last names, three
        /// reference code and name pairs, and the two customer fields. All are read through
        /// bllBase.String, and the g-prefixed grid fields of the model stay at their defaults.
        /// </summary>
        private List<Model.SmsInfoSC> SmsInformationConverter(System.Data.DataTable dt)
        {
            List<Model.SmsInfoSC> oList = null;

            if (dt != null)
            {
                // Password and confirmation are copied as two separate fields exactly as read; no
                // comparison between them happens in this converter.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.SmsInfoSC()
                {
                    //LDSmsInformation

                    csmsno = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.csmsno], true),
                    csmsno1 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.csmsno1], true),
                    csmsno2 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.csmsno2], true),
                    csmspwd = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.csmspwd], true),
                    cconfirmpwd = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cconfirmpwd], true),
                    cIndFname = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cIndFname], true),
                    cIndMname = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cIndMname], true),
                    cIndLname = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cIndLname], true),
                    cRefCode1 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cRefCode1], true),
                    cRefCode2 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cRefCode2], true),
                    cRefCode3 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cRefCode3], true),
                    cRefName1 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cRefName1], true),
                    cRefName2 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cRefName2], true),
                    cRefName3 = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cRefName3], true),
                    cBseCust = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cBseCust], true),
                    cNseCust = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.cNseCust], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the sms report grid into SmsInfoSC objects that carry only the g-prefixed report
        /// code, name, indicator, value and send fields, leaving the detail fields of
        /// LDSmsInformation at their defaults.
        /// </summary>
        private List<Model.SmsInfoSC> SmsGridInformConverter(System.Data.DataTable dt)
        {
            List<Model.SmsInfoSC> oList = null;

            if (dt != null)
            {
                // gIndicator is the only boolean. Its column is read with bllBase.Int32, and any
                // non-zero result becomes true: 1 or 5 give true, 0 gives false, and a negative
                // number also gives true. gValue and gSend stay text.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.SmsInfoSC()
                {
                    //LDSmsGridInform

                    greportcode = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.greportcode], true),
                    gReportName = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.gReportName], true),

                    gIndicator = BLL.bllBase.Int32(phtb[LDentity.SmsInfoSC.gIndicator]) != 0 ? true : false,
                    gValue = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.gValue], true),
                    gSend = BLL.bllBase.String(phtb[LDentity.SmsInfoSC.gSend], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDClientStatus result into ClientStatusSC. After CEXCH, the projection repeats
        /// one block of nine fields four times with suffixes 1 to 4: sub code plus jobbing,
        /// delivery, futures and options rate and type. One row therefore carries four sub-code
        /// slots side by side rather than one row per slot.
        /// </summary>
        private List<Model.ClientStatusSC> ClientStatusConverter(System.Data.DataTable dt)
        {
            List<Model.ClientStatusSC> oList = null;

            if (dt != null)
            {
                // Every rate, N-prefixed or not, goes through bllBase.String, so values such as
                // NJOBRATE1 stay text and any arithmetic on them happens outside this class.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(phtb => new Model.ClientStatusSC()
                {
                    //LDClientStatus

                    CEXCH = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CEXCH], true),
                    CSUBCD1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CSUBCD1], true),
                    NJOBRATE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NJOBRATE1], true),
                    CJOBTYPE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CJOBTYPE1], true),
                    NDELRATE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NDELRATE1], true),
                    CDELTYPE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CDELTYPE1], true),
                    NFUTRATE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NFUTRATE1], true),
                    CFUTTYPE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CFUTTYPE1], true),
                    NOPTRATE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NOPTRATE1], true),
                    COPTTYPE1 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.COPTTYPE1], true),

                    CSUBCD2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CSUBCD2], true),
                    NJOBRATE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NJOBRATE2], true),
                    CJOBTYPE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CJOBTYPE2], true),
                    NDELRATE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NDELRATE2], true),
                    CDELTYPE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CDELTYPE2], true),
                    NFUTRATE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NFUTRATE2], true),
                    CFUTTYPE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CFUTTYPE2], true),
                    NOPTRATE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NOPTRATE2], true),
                    COPTTYPE2 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.COPTTYPE2], true),

                    CSUBCD3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CSUBCD3], true),
                    NJOBRATE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NJOBRATE3], true),
                    CJOBTYPE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CJOBTYPE3], true),
                    NDELRATE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NDELRATE3], true),
                    CDELTYPE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CDELTYPE3], true),
                    NFUTRATE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NFUTRATE3], true),
                    CFUTTYPE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CFUTTYPE3], true),
                    NOPTRATE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NOPTRATE3], true),
                    COPTTYPE3 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.COPTTYPE3], true),

                    CSUBCD4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CSUBCD4], true),
                    NJOBRATE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NJOBRATE4], true),
                    CJOBTYPE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CJOBTYPE4], true),
                    NDELRATE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NDELRATE4], true),
                    CDELTYPE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CDELTYPE4], true),
                    NFUTRATE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NFUTRATE4], true),
                    CFUTTYPE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.CFUTTYPE4], true),
                    NOPTRATE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.NOPTRATE4], true),
                    COPTTYPE4 = BLL.bllBase.String(phtb[LDentity.ClientStatusSC.COPTTYPE4], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDBasicDataIV result into BackOfficeIVSC. The fields are the nominee name,
        /// relation, code and birth date, address and phones, state, gender, occupation, marital
        /// status and a set of flags. Pin code and the minor, political, order brokerage,
        /// consolidate and lot-wise flags go through bllBase.Int32; the span and percentage fields
        /// stay text.
        /// </summary>
        private List<Model.BackOfficeIVSC> BackOfficeIVSCConverter(System.Data.DataTable dt)
        {
            List<Model.BackOfficeIVSC> oList = null;

            if (dt != null)
            {
                // The lambda parameter here is the DataRow for one nominee row, read by
                // LDentity.BackOfficeIVSC constants, in the same one-object-per-row pattern as the
                // converters above.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldBackOffice => new Model.BackOfficeIVSC()
                {
                    //LDBasicDataIV

                    CNAMEOFNOMINEE = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CNAMEOFNOMINEE], true),
                    CRELATION = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CRELATION], true),
                    CPANNO = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CPANNO], true),
                    DDATEOFBIRTH = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.DDATEOFBIRTH], true),

                    CPREFIX = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CPREFIX], true),
                    CADD1 = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CADD1], true),
                    CADD2 = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CADD2], true),
                    CADD3 = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CADD3], true),

                    CCITY = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CCITY], true),
                    NPINCODE = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NPINCODE]),
                    CCOUNTRY = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CCOUNTRY], true),
                    CTELE1 = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CTELE1], true),
                    CTELE2 = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CTELE2], true),
                    CTELE3 = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CTELE3], true),
                    CFAXNO = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CFAXNO], true),
                    CMOBILE = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CMOBILE], true),
                    CPAGER = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CPAGER], true),
                    CSTATE = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CSTATE], true),
                    NMINORFLAG = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NMINORFLAG]),
                    CSTATEOFORIGIN = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CSTATEOFORIGIN], true),
                    CGENDER = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CGENDER], true),
                    COCCUPATION = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.COCCUPATION], true),
                    CPOSITIONHELD = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CPOSITIONHELD], true),
                    CUNIQUEID = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CUNIQUEID], true),
                    CMARIATALSTATUS = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CMARIATALSTATUS], true),
                    NPOLITICALLYEXPOSED = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NPOLITICALLYEXPOSED]),
                    NPOLITICALREL = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NPOLITICALREL]),
                    NORDERBROKERAGE = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NORDERBROKERAGE]),
                    NCONSOLIDATE = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NCONSOLIDATE]),
                    NPASSONLOTWISE = BLL.bllBase.Int32(ldBackOffice[LDentity.BackOfficeIVSC.NPASSONLOTWISE]),
                    CCORPORATECINFLAG = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CCORPORATECINFLAG], true),
                    CCINNUMBER = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CCINNUMBER], true),
                    CMCXCASHPARTICIPANT = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CMCXCASHPARTICIPANT], true),
                    CMCXFOPARTICIPANT = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CMCXFOPARTICIPANT], true),
                    CRELATIONSHIPNAME = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CRELATIONSHIPNAME], true),
                    NSPANINTEREST = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.NSPANINTEREST], true),
                    CSPANSTKBEN = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.CSPANSTKBEN], true),
                    NNIFTYSPANBENPERCENT = BLL.bllBase.String(ldBackOffice[LDentity.BackOfficeIVSC.NNIFTYSPANBENPERCENT], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDJointHolder result into JointHolderSC, where one row holds two holders'
        /// details. The first block uses names such as CNAMEOFSH, CADDRESS1 and CTELEPHONE1. The
        /// second uses T-marked names such as CNAMEOFTH, CADD1, CTELE1 and CTPASSPORTNO. It also
        /// carries CFAXNO, which has no T in its name, so property names alone do not show which
        /// block a field belongs to.
        /// </summary>
        private List<Model.JointHolderSC> JointHolderConverter(System.Data.DataTable dt)
        {
            List<Model.JointHolderSC> oList = null;

            if (dt != null)
            {
                // NPINCODE, NTPINCODE, NMINORFLAG and NTMINORFLAG go through bllBase.Int32. Every
                // other field, including dates of birth and passport dates, stays text.
                // NCOMMONCLIENTNO and NCOMMONCLIENTNUMBER are read from two separate column
                // constants.
                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldJointHolder => new Model.JointHolderSC()
                {
                    //LDJointHolder

                    NCOMMONCLIENTNO = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.NCOMMONCLIENTNO], true),
                    CNAMEOFSH = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CNAMEOFSH], true),
                    CRELATIONSHIP = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CRELATIONSHIP], true),
                    CPANNUMBER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CPANNUMBER], true),
                    DDATEOFBIRTH = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.DDATEOFBIRTH], true),
                    CPREFIX = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CPREFIX], true),
                    CADDRESS1 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CADDRESS1], true),
                    CADDRESS2 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CADDRESS2], true),
                    CADDRESS3 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CADDRESS3], true),
                    CCITY = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CCITY], true),
                    NPINCODE = BLL.bllBase.Int32(ldJointHolder[LDentity.JointHolderSC.NPINCODE]),
                    CCOUNTRY = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CCOUNTRY], true),
                    CTELEPHONE1 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTELEPHONE1], true),
                    CTELEPHONE2 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTELEPHONE2], true),
                    CTELEPHONE3 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTELEPHONE3], true),
                    CFAXNUMBER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CFAXNUMBER], true),
                    CMOBILE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CMOBILE], true),
                    CPAGER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CPAGER], true),
                    CSTATE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CSTATE], true),
                    CSTDNO = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CSTDNO], true),
                    NMINORFLAG = BLL.bllBase.Int32(ldJointHolder[LDentity.JointHolderSC.NMINORFLAG]),
                    CEMAIL = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CEMAIL], true),
                    CPASSPORTNO = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CPASSPORTNO], true),
                    CPASSPORTISSUEPLACE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CPASSPORTISSUEPLACE], true),
                    DPASSPORTISSUEDATE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.DPASSPORTISSUEDATE], true),
                    DPASSPORTEXPIRYDATE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.DPASSPORTEXPIRYDATE], true),
                    CGENDER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CGENDER], true),
                    CMARITALSTATUS = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CMARITALSTATUS], true),
                    CNATIONALITY = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CNATIONALITY], true),
                    NCOMMONCLIENTNUMBER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.NCOMMONCLIENTNUMBER], true),

                    CNAMEOFTH = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CNAMEOFTH], true),
                    CTRELATIONSHIP = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTRELATIONSHIP], true),
                    CTPANNUMBER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTPANNUMBER], true),
                    DTDATEOFBIRTH = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.DTDATEOFBIRTH], true),
                    CTPREFIX = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTPREFIX], true),
                    CADD1 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CADD1], true),
                    CADD2 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CADD2], true),
                    CADDR3 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CADDR3], true),
                    CTCITY = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTCITY], true),
                    NTPINCODE = BLL.bllBase.Int32(ldJointHolder[LDentity.JointHolderSC.NTPINCODE]),

                    CTCOUNTRY = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTCOUNTRY], true),
                    CTELE1 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTELE1], true),
                    CTELE2 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTELE2], true),
                    CTELE3 = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTELE3], true),
                    CFAXNO = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CFAXNO], true),
                    CTMOBILE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTMOBILE], true),
                    CTPAGER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTPAGER], true),
                    CTSTATE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTSTATE], true),
                    CTSTDNO = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTSTDNO], true),
                    NTMINORFLAG = BLL.bllBase.Int32(ldJointHolder[LDentity.JointHolderSC.NTMINORFLAG]),
                    CTEMAIL = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTEMAIL], true),
                    CTPASSPORTNO = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTPASSPORTNO], true),

                    CTPASSPORTISSUEPLACE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTPASSPORTISSUEPLACE], true),
                    DTPASSPORTISSUEDATE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.DTPASSPORTISSUEDATE], true),
                    DTPASSPORTEXPIRYDATE = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.DTPASSPORTEXPIRYDATE], true),
                    CTGENDER = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTGENDER], true),
                    CTMARITALSTATUS = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTMARITALSTATUS], true),
                    CTNATIONALITY = BLL.bllBase.String(ldJointHolder[LDentity.JointHolderSC.CTNATIONALITY], true),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDUCCDetails result into UccDetailsSC. Each object carries lease and sale
        /// agreement registrations, society maintenance, insurance, telephone, electricity, gas and
        /// other bill references with their dates, the bank statement date, and the category,
        /// master code, id and domicile fields.
        /// </summary>
        private List<Model.UccDetailsSC> UCCDetailsConverter(System.Data.DataTable dt)
        {
            List<Model.UccDetailsSC> oList = null;

            // NOPTOUTFLAG is the only field read through bllBase.Int32; every date and number
            // before it stays text.
            if (dt != null)
            {
                //LDUCCDetails

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldUCCDetails => new Model.UccDetailsSC()
                {
                    CREGISTEREDLEASENO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CREGISTEREDLEASENO], true),
                    CPLACEOFREGISTRATION = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CPLACEOFREGISTRATION], true),
                    DDATEOFREGISTRATION = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DDATEOFREGISTRATION], true),
                    CREGDSALEAGREEMENTNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CREGDSALEAGREEMENTNO], true),
                    CPLACEOFSALEREGISTRATION = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CPLACEOFSALEREGISTRATION], true),

                    DDATEOFSALEAGREEMENT = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DDATEOFSALEAGREEMENT], true),
                    CFLATMAINTRECPTORBILLNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CFLATMAINTRECPTORBILLNO], true),
                    CSOCIETYNAME = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CSOCIETYNAME], true),
                    DDATEOFMAINTENANCE = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DDATEOFMAINTENANCE], true),
                    CINSURANCECOMPANYNAME = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CINSURANCECOMPANYNAME], true),
                    CINSURANCEPOLICYNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CINSURANCEPOLICYNO], true),
                    DDATEOFPREMIUM = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DDATEOFPREMIUM], true),
                    CTELEPHONESERVICEPROVIDER = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CTELEPHONESERVICEPROVIDER], true),
                    CTELBILLNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CTELBILLNO], true),
                    DDATEOFBILL = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DDATEOFBILL], true),
                    CELECTRICITYPROVIDER = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CELECTRICITYPROVIDER], true),
                    CELECBILLNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CELECBILLNO], true),
                    DDATEOFELECBILL = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DDATEOFELECBILL], true),

                    CGASSERVICEPROVIDER = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CGASSERVICEPROVIDER], true),
                    CGASBILLNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CGASBILLNO], true),
                    DGASBILLDATE = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DGASBILLDATE], true),
                    DBANKSTATEMENTDATE = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DBANKSTATEMENTDATE], true),
                    CUCCSERVICEREQUIRED = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CUCCSERVICEREQUIRED], true),
                    COTHERSERVICEPROVIDER = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.COTHERSERVICEPROVIDER], true),
                    COTHERBILLNO = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.COTHERBILLNO], true),
                    DOTHERBILLDATE = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.DOTHERBILLDATE], true),
                    CAMLCATEGORY = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CAMLCATEGORY], true),
                    CMASTERPANCODE = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CMASTERPANCODE], true),
                    CMASTERPANRELATIONSHIP = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CMASTERPANRELATIONSHIP], true),
                    CATLASID = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CATLASID], true),
                    CCOUNTRYOFDOMICLE = BLL.bllBase.String(ldUCCDetails[LDentity.UccDetailsSC.CCOUNTRYOFDOMICLE], true),

                    NOPTOUTFLAG = BLL.bllBase.Int32(ldUCCDetails[LDentity.UccDetailsSC.NOPTOUTFLAG]),

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionI result into GenOptionISC. The C-prefixed billing and client
        /// options stay text, such as CCONSOLIDATEBILL or CFIICLIENT. The N-prefixed
        /// mark-to-market, exposure, margin, worth, round-off and turnover values go through
        /// bllBase.Int32, so the model holds them as integers.
        /// </summary>
        private List<Model.GenOptionISC> GenOptionIConverter(System.Data.DataTable dt)
        {
            List<Model.GenOptionISC> oList = null;

            // The grid fields of GenOptionISC, such as CEXCH and the contract booleans, stay at
            // their defaults in these objects; GenOptionIConverterGrid fills them from a separate
            // query.
            if (dt != null)
            {
                //LDGenOptionI

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionISC()
                {
                    CSHOWBADLASEPERATELY = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSHOWBADLASEPERATELY], true),
                    CROUNDOFFBROK = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CROUNDOFFBROK], true),
                    CCONSOLIDATEBILL = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CCONSOLIDATEBILL], true),
                    CCHARGEDAILYMARGININBILL = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CCHARGEDAILYMARGININBILL], true),
                    CINSTITUTIONCLIENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINSTITUTIONCLIENT], true),
                    CMAILINGLISTINCLUSION = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CMAILINGLISTINCLUSION], true),
                    CCHARGECFMARGININBILL = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CCHARGECFMARGININBILL], true),
                    CSHOWMARGINSEPERATELY = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSHOWMARGINSEPERATELY], true),
                    COWNTRADINGAC = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.COWNTRADINGAC], true),
                    CPARENTBROKER = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CPARENTBROKER], true),
                    CPRINTBILL = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CPRINTBILL], true),
                    CSCRIPWISEBILL = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSCRIPWISEBILL], true),
                    CCHARGEVOLMARGININBILL = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CCHARGEVOLMARGININBILL], true),
                    CWAREHOUSINGCLIENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CWAREHOUSINGCLIENT], true),
                    CFIICLIENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CFIICLIENT], true),
                    CFINANCIALMARGIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CFINANCIALMARGIN], true),
                    NMARKTOMARKET = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NMARKTOMARKET]),
                    NNETEXPOSURE = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NNETEXPOSURE]),
                    NNETMARGIN = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NNETMARGIN]),
                    NNETWORTH = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NNETWORTH]),
                    NROUNDOFFAMOUNT = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NROUNDOFFAMOUNT]),
                    NTURNOVERLIMIT = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NTURNOVERLIMIT]),
                    NTURNOVERMARGIN = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NTURNOVERMARGIN]),
                    NTURNOVERTIMES = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionISC.NTURNOVERTIMES])
                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the per-exchange option grid into GenOptionISC objects. Most flag columns become
        /// booleans by one rule: the text from bllBase.String is compared with "N", only an exact
        /// "N" gives false, and anything else gives true, such as "Y", a lowercase "n" or any other
        /// code. CBROKINCREMENTDECREMENT, the base-or-floor codes and CSPANINTERESTON stay text.
        /// </summary>
        private List<Model.GenOptionISC> GenOptionIConverterGrid(System.Data.DataTable dt)
        {
            List<Model.GenOptionISC> oList = null;

            // The Nifty, Bank and Stock base-or-floor fields are read with
            // BLL.BLLConverter.GetString, which takes the row and the column constant. The rest
            // index the row first and pass the value to bllBase.String, so these three follow a
            // different read path from the others in the same projection.
            if (dt != null)
            {
                //LDGenOptionIGrid

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionISC()
                {
                    CEXCH = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CEXCH], true),

                    CPRINTCONT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CPRINTCONT], true) == "N" ? false :
                        true,

                    CSCRIPCONT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSCRIPCONT], true) == "N" ? false :
                        true,

                    CORDERCONT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CORDERCONT], true) == "N" ? false :
                        true,

                    CTRDCONT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CTRDCONT], true) == "N" ? false :
                        true,

                    CMKTFOURDIGIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CMKTFOURDIGIT], true) == "N" ? false :
                        true,

                    CNETFOURDIGIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CNETFOURDIGIT], true) == "N" ? false :
                        true,

                    CBROKTWODIGIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CBROKTWODIGIT], true) == "N" ? false :
                        true,

                    CBROKINCREMENTDECREMENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CBROKINCREMENTDECREMENT], true),

                    CINCRMKT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCRMKT], true) == "N" ? false :
                        true,

                    CINCRNET = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCRNET], true) == "N" ? false :
                        true,

                    CINCLUDESTT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCLUDESTT], true) == "N" ? false :
                        true,

                    CINCLUDESTAX = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCLUDESTAX], true) == "N" ? false :
                        true,

                    CINCLUDESTMP = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCLUDESTMP], true) == "N" ? false :
                        true,

                    CINCLTTCHAR = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCLTTCHAR], true) == "N" ? false :
                        true,

                    CSBASEORFLOOR = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSBASEORFLOOR], true),

                    CSDBASEORFLOOR = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSDBASEORFLOOR], true),

                    CSDOBASEORFLOOR = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSDOBASEORFLOOR], true),

                    csdoNiftybaseorfloor = BLL.BLLConverter.GetString(ldGenOption, LDentity.GenOptionISC.csdoNiftybaseorfloor),

                    csdoBankbaseorfloor = BLL.BLLConverter.GetString(ldGenOption, LDentity.GenOptionISC.csdoBankbaseorfloor),

                    csdoStockBaseorfloor = BLL.BLLConverter.GetString(ldGenOption, LDentity.GenOptionISC.csdoStockBaseorfloor),

                    CINCLUDEOTHER = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CINCLUDEOTHER], true) == "N" ? false :
                        true,

                    CSPANINTERESTON = BLL.bllBase.String(ldGenOption[LDentity.GenOptionISC.CSPANINTERESTON], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionII result into GenOptionIISC. Every field is kept as text from
        /// bllBase.String, including the N-prefixed interest rate, cost minimums and percentages,
        /// grace period and pledge figures, so any numeric parsing is left to whoever reads the
        /// model.
        /// </summary>
        private List<Model.GenOptionIISC> GenOptionIIConverter(System.Data.DataTable dt)
        {
            List<Model.GenOptionIISC> oList = null;

            // The depository grid fields of GenOptionIISC, such as CDPCODE and the boolean flags,
            // stay at their defaults here; GenOptionIIConverterGrid fills them.
            if (dt != null)
            {
                //LDGenOptionII

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionIISC()
                {
                    CSERVICETAX = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CSERVICETAX], true),
                    CCHARGETURNOVER = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CCHARGETURNOVER], true),
                    CSTAMPCHARGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CSTAMPCHARGE], true),
                    COTHERCHARGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.COTHERCHARGE], true),
                    CCHARGESTT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CCHARGESTT], true),
                    CONESIDZALRIFENAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CONESIDZALRIFENAGE], true),
                    CDELIVERYBROKERAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CDELIVERYBROKERAGE], true),
                    CCHARGETURNOVERBROKERAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CCHARGETURNOVERBROKERAGE], true),
                    CFOTURNOVERBROKERAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CFOTURNOVERBROKERAGE], true),
                    NINTERESTRATE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NINTERESTRATE], true),
                    NDRCOSTMIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NDRCOSTMIN], true),
                    NDRCOSTMINPERCENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NDRCOSTMINPERCENT], true),
                    NCRCOSTMIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NCRCOSTMIN], true),
                    NCRCOSTMINPERCENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NCRCOSTMINPERCENT], true),
                    NGRACEPERIOD = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NGRACEPERIOD], true),
                    NHOLDINGCOST = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NHOLDINGCOST], true),
                    NPLEDGECOSTMIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NPLEDGECOSTMIN], true),
                    NPLEDGECOSTMINPERCENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NPLEDGECOSTMINPERCENT], true),
                    NUNPLEDGECOSTMIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NUNPLEDGECOSTMIN], true),
                    NUNPLEDGECOSTMINPERCENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.NUNPLEDGECOSTMINPERCENT], true)
                    //END
                }).ToList();
            }

            return oList;
        }

        private List<Model.GenOptionIISC> GenOptionIIConverterGrid(System.Data.DataTable dt)
        {
            List<Model.GenOptionIISC> oList = null;

            // For example, a row with CPOAGIVEN "N" and CRESTRICT "Y" gives CPOAGIVEN false and
            // CRESTRICT true, and a CRESTRICT of "X" would also give true.
            if (dt != null)
            {
                //LDGenOptionIIGrid

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionIISC()
                {
                    CDPCODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CDPCODE], true),
                    CDPID = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CDPID], true),
                    CBENIFICIARYACCOUNT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CBENIFICIARYACCOUNT], true),

                    CEXCHANGECODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CEXCHANGECODE], true),

                    CBENACCOUNT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CBENACCOUNT], true) == "N" ? false :
                        true,

                    CPOAGIVEN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CPOAGIVEN], true) == "N" ? false :
                        true,

                    CRESTRICT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CRESTRICT], true) == "N" ? false :
                        true,

                    CPRODUCTDESCRIPTION = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CPRODUCTDESCRIPTION], true),

                    CMARGINBENIFIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CMARGINBENIFIT], true) == "N" ? false :
                        true,

                    CDEFAULT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIISC.CDEFAULT], true)
                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionIII result into GenOptionIIISC. The fields are the demat grade,
        /// participant codes 1 to 5, custodians, back-office code, three incoming numbers and
        /// service flags. Only NINSTPARENTSCHEME, NBTSTCLIENT and NNBFCTRANSFER are read as
        /// integers; other N-prefixed fields, such as NENABLEWAPSERVICES and NTAXESALLINCLUSIVE,
        /// are kept as text.
        /// </summary>
        private List<Model.GenOptionIIISC> GenOptionIIIConverter(System.Data.DataTable dt)
        {
            List<Model.GenOptionIIISC> oList = null;

            if (dt != null)
            {
                //LDGenOptionIII

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionIIISC()
                {
                    CDEMATGRADE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CDEMATGRADE], true),
                    CPARTICIPANTCODE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CPARTICIPANTCODE1], true),
                    CPARTICIPANTCODE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CPARTICIPANTCODE2], true),
                    CPARTICIPANTCODE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CPARTICIPANTCODE3], true),
                    CPARTICIPANTCODE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CPARTICIPANTCODE4], true),
                    CPARTICIPANTCODE5 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CPARTICIPANTCODE5], true),
                    CBSECUSTODIAN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CBSECUSTODIAN], true),
                    CNSECUSTODIAN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CNSECUSTODIAN], true),
                    NINSTPARENTSCHEME = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIIISC.NINSTPARENTSCHEME]),
                    CINSTBACKOFFCODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CINSTBACKOFFCODE], true),
                    NENABLEWAPSERVICES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.NENABLEWAPSERVICES], true),
                    NSENDSTOCKPRICES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.NSENDSTOCKPRICES], true),
                    NENABLECOMPANYREPORT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.NENABLECOMPANYREPORT], true),
                    CINCOMINGNO1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CINCOMINGNO1], true),
                    CINCOMINGNO2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CINCOMINGNO2], true),
                    CINCOMINGNO3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CINCOMINGNO3], true),
                    NTAXESALLINCLUSIVE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.NTAXESALLINCLUSIVE], true),
                    CBANKFORCMS = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.CBANKFORCMS], true),
                    NSEBIMTFALLOWED = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.NSEBIMTFALLOWED], true),
                    NLEINAPPLICABLE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIIISC.NLEINAPPLICABLE], true),
                    NBTSTCLIENT = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIIISC.NBTSTCLIENT]),
                    NNBFCTRANSFER = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIIISC.NNBFCTRANSFER])

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionIV result into GenOptionIVSC. It repeats a block of sub code, client
        /// name and four rate and type pairs with suffixes 1 to 4, then adds risk profile, payment
        /// category, limit and validity fields. NCHARGZALRIFENAGECESS and NIGNOREOFFLINEACTIVITY
        /// are the only integer reads; the rates and DVALIDUPTODATE stay text.
        /// </summary>
        private List<Model.GenOptionIVSC> GenOptionIVConverter(System.Data.DataTable dt)
        {
            List<Model.GenOptionIVSC> oList = null;

            if (dt != null)
            {
                //LDGenOptionIV

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionIVSC()
                {
                    CSUBCD1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CSUBCD1], true),
                    CLIENTNAME1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CLIENTNAME1], true),
                    NJOBBINGRATE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NJOBBINGRATE1], true),
                    CJOBBINGTYPE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CJOBBINGTYPE1], true),
                    NDELIVERYRATE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NDELIVERYRATE1], true),
                    CDELIVERYTYPE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CDELIVERYTYPE1], true),
                    NFUTURESRATE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NFUTURESRATE1], true),
                    CFUTURESTYPE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CFUTURESTYPE1], true),
                    NOPTIONSRATE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NOPTIONSRATE1], true),
                    COPTIONSTYPE1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.COPTIONSTYPE1], true),

                    CSUBCD2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CSUBCD2], true),
                    CLIENTNAME2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CLIENTNAME2], true),
                    NJOBBINGRATE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NJOBBINGRATE2], true),
                    CJOBBINGTYPE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CJOBBINGTYPE2], true),
                    NDELIVERYRATE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NDELIVERYRATE2], true),
                    CDELIVERYTYPE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CDELIVERYTYPE2], true),
                    NFUTURESRATE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NFUTURESRATE2], true),
                    CFUTURESTYPE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CFUTURESTYPE2], true),
                    NOPTIONSRATE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NOPTIONSRATE2], true),
                    COPTIONSTYPE2 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.COPTIONSTYPE2], true),

                    CSUBCD3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CSUBCD3], true),
                    CLIENTNAME3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CLIENTNAME3], true),
                    NJOBBINGRATE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NJOBBINGRATE3], true),
                    CJOBBINGTYPE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CJOBBINGTYPE3], true),
                    NDELIVERYRATE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NDELIVERYRATE3], true),
                    CDELIVERYTYPE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CDELIVERYTYPE3], true),
                    NFUTURESRATE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NFUTURESRATE3], true),
                    CFUTURESTYPE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CFUTURESTYPE3], true),
                    NOPTIONSRATE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NOPTIONSRATE3], true),
                    COPTIONSTYPE3 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.COPTIONSTYPE3], true),

                    CSUBCD4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CSUBCD4], true),
                    CLIENTNAME4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CLIENTNAME4], true),
                    NJOBBINGRATE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NJOBBINGRATE4], true),
                    CJOBBINGTYPE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CJOBBINGTYPE4], true),
                    NDELIVERYRATE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NDELIVERYRATE4], true),
                    CDELIVERYTYPE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CDELIVERYTYPE4], true),
                    NFUTURESRATE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NFUTURESRATE4], true),
                    CFUTURESTYPE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CFUTURESTYPE4], true),
                    NOPTIONSRATE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NOPTIONSRATE4], true),
                    COPTIONSTYPE4 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.COPTIONSTYPE4], true),

                    NCLIENTRISKPROFILE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NCLIENTRISKPROFILE], true),
                    CCLIENTPAYCATEGORY = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CCLIENTPAYCATEGORY], true),
                    NCHARGZALRIFENAGECESS = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIVSC.NCHARGZALRIFENAGECESS]),
                    NIGNOREOFFLINEACTIVITY = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIVSC.NIGNOREOFFLINEACTIVITY]),
                    NNBFCPAYMENTRATIO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NNBFCPAYMENTRATIO], true),
                    CNBFCFINANCIALPICKUP = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CNBFCFINANCIALPICKUP], true),
                    NTOTALSANCTIONEDLIMIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NTOTALSANCTIONEDLIMIT], true),
                    NLIMITPENDINGPERSCRIP = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.NLIMITPENDINGPERSCRIP], true),
                    DVALIDUPTODATE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.DVALIDUPTODATE], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionIVGrid result into GenOptionIVSC objects holding only a year label
        /// with income, net worth and profile figures, one object per row. NINCOME, NNETWORTH and
        /// NAMLPROFILE go through bllBase.Int32, so these figures are integers in the model while
        /// CYEAR1 stays text.
        /// </summary>
        private List<Model.GenOptionIVSC> GenOptionIVConverterI(System.Data.DataTable dt)
        {
            List<Model.GenOptionIVSC> oList = null;

            if (dt != null)
            {
                //LDGenOptionIVGrid

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionIVSC()
                {
                    CYEAR1 = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CYEAR1], true),

                    NINCOME = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIVSC.NINCOME]),
                    NNETWORTH = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIVSC.NNETWORTH]),
                    NAMLPROFILE = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionIVSC.NAMLPROFILE])

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionV result into GenOptionVSC, but every column constant comes from
        /// LDentity.GenOptionIVSC rather than LDentity.GenOptionVSC. Renaming or moving one of
        /// those constants in the IV entity class changes what this converter reads. All fields
        /// here, from the segment flags to CONESIDEBROKON, stay text.
        /// </summary>
        private List<Model.GenOptionVSC> GenOptionVConverter(System.Data.DataTable dt)
        {
            List<Model.GenOptionVSC> oList = null;

            if (dt != null)
            {
                //LDGenOptionV

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionVSC()
                {
                    CCASHSEGMENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CCASHSEGMENT], true),
                    CFUTURETRADES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CFUTURETRADES], true),
                    COPTIONTRADES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.COPTIONTRADES], true),
                    CBANKCODE6A7A = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CBANKCODE6A7A], true),
                    CPRINTCONTRACTATHO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CPRINTCONTRACTATHO], true),
                    CPRINTBILLATHO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CPRINTBILLATHO], true),
                    CMAINTAINPORTFOLIO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CMAINTAINPORTFOLIO], true),
                    CCONTPAGEBREAK = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CCONTPAGEBREAK], true),
                    CONESIDEBROKON = BLL.bllBase.String(ldGenOption[LDentity.GenOptionIVSC.CONESIDEBROKON], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the bank account grid into GenOptionVSC objects, one per account row, using
        /// LDentity.GenOptionVSC constants. All fields stay text from bllBase.String, including
        /// NBANKACTTYPE and NTRANNUMBER. The segment and printing options filled by
        /// GenOptionVConverter stay at their defaults on these objects.
        /// </summary>
        private List<Model.GenOptionVSC> GenOptionVConverter2(System.Data.DataTable dt)
        {
            List<Model.GenOptionVSC> oList = null;

            if (dt != null)
            {
                //LDGenOptionVGrid

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionVSC()
                {
                    CBANKNAME = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CBANKNAME], true),
                    CBANACTNO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CBANACTNO], true),
                    NBANKACTTYPE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.NBANKACTTYPE], true),
                    CBRANCHCODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CBRANCHCODE], true),
                    CBANKMICRCODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CBANKMICRCODE], true),
                    CPOAGIVEN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CPOAGIVEN], true),
                    CRTGSNAME = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CRTGSNAME], true),
                    CIFSCCODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CIFSCCODE], true),
                    CPRODDESC = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CPRODDESC], true),
                    CDEFAULTMODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CDEFAULTMODE], true),
                    NTRANNUMBER = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.NTRANNUMBER], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDGenOptionVI result into GenOptionVISC, reading its column constants from
        /// LDentity.GenOptionVSC. NCASHPERCENTAGERATIO, NVARPERCENTAGE and NTRADINGMEMBER are read
        /// as integers; the other fields, including NINTERNETSOFTWAREPROVIDER, stay text. The grid
        /// fields of the model are filled by the two GenOptionVI grid converters instead.
        /// </summary>
        private List<Model.GenOptionVISC> GenOptionVIConverter(System.Data.DataTable dt)
        {
            List<Model.GenOptionVISC> oList = null;

            if (dt != null)
            {
                //LDGenOptionVI

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionVISC()
                {
                    NCASHPERCENTAGERATIO = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionVSC.NCASHPERCENTAGERATIO]),
                    CENABLEWRITERBROKERAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CENABLEWRITERBROKERAGE], true),
                    CCONTRACTWISZALRIFENAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CCONTRACTWISZALRIFENAGE], true),
                    COPTIONCONTRACTBROKERAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.COPTIONCONTRACTBROKERAGE], true),
                    CEXASAPPLYDELBROKERAGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CEXASAPPLYDELBROKERAGE], true),
                    NVARPERCENTAGE = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionVSC.NVARPERCENTAGE]),
                    CCHARGEEXTRASPANMARGIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CCHARGEEXTRASPANMARGIN], true),
                    CCHARGECARRYFORWARD = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CCHARGECARRYFORWARD], true),
                    CCHARGEMTMMARGIN = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CCHARGEMTMMARGIN], true),
                    CSTORENETRATEIN4DIGIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CSTORENETRATEIN4DIGIT], true),
                    CBUYTRADES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CBUYTRADES], true),
                    CSALETRADES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CSALETRADES], true),
                    NTRADINGMEMBER = BLL.bllBase.Int32(ldGenOption[LDentity.GenOptionVSC.NTRADINGMEMBER]),
                    CPOSTTOMARGINACCOUNT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CPOSTTOMARGINACCOUNT], true),
                    CENABLEEXCHMARGINRULES = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CENABLEEXCHMARGINRULES], true),
                    CCASHMARGINAC = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CCASHMARGINAC], true),
                    CCLIENTMAPINID = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CCLIENTMAPINID], true),
                    CPAYOUTSTATUSQUO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CPAYOUTSTATUSQUO], true),

                    CLASCLIENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CLASCLIENT], true),
                    CECONFIRMATION = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CECONFIRMATION], true),
                    CINTERNETTRADINGCLIENT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.CINTERNETTRADINGCLIENT], true),
                    NINTERNETSOFTWAREPROVIDER = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVSC.NINTERNETSOFTWAREPROVIDER], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the segment grid into GenOptionVISC objects. CSEGMENTACTIVATED is kept as text and
        /// also turned into SCFLAG, which is true only for an exact "Y". This is the reverse of the
        /// option grids above, where only "N" gives false, so "y" or any unknown code gives false
        /// here.
        /// </summary>
        private List<Model.GenOptionVISC> GenOptionVIConverterGridI(System.Data.DataTable dt)
        {
            List<Model.GenOptionVISC> oList = null;

            if (dt != null)
            {
                //LDGenOptionVIGridI

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionVISC()
                {
                    CLIENTCD = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CLIENTCD], true),
                    CEXCHANGE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CEXCHANGE], true),
                    CSEGMENTACTIVATED = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CSEGMENTACTIVATED], true),

                    SCFLAG = ((BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CSEGMENTACTIVATED], true)) == "Y") ? true : false,
                    DAGREEMENTDATE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.DAGREEMENTDATE], true),
                    DCLOSUREDATE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.DCLOSUREDATE], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the product grid into GenOptionVISC objects. PCFLAG is taken from the
        /// CSEGMENTACTIVATED column and is true only for an exact "Y", the same test as SCFLAG. The
        /// table passed in must therefore contain that column, though its text is not copied into
        /// any property here. The status quo, product code, debit and credit stay text.
        /// </summary>
        private List<Model.GenOptionVISC> GenOptionVIConverterGridII(System.Data.DataTable dt)
        {
            List<Model.GenOptionVISC> oList = null;

            if (dt != null)
            {
                //LDGenOptionVIGridII

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldGenOption => new Model.GenOptionVISC()
                {
                    PCLIENTCD = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.PCLIENTCD], true),
                    CPRODUCTDESCRIPTION = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CPRODUCTDESCRIPTION], true),
                    PCFLAG = ((BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CSEGMENTACTIVATED], true)) == "Y") ?
                        true : false,
                    CSTATUSQUO = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.CSTATUSQUO], true),
                    NPRODUCTCODE = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.NPRODUCTCODE], true),
                    NDEBIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.NDEBIT], true),
                    NCREDIT = BLL.bllBase.String(ldGenOption[LDentity.GenOptionVISC.NCREDIT], true)

                    //END
                }).ToList();
            }

            return oList;
        }

        /// <summary>
        /// Maps the LDAddReferenceMaster result into AddReferenceDetailsSC objects with reference
        /// number, code and name as text, one object per reference row. A null table gives null and
        /// a table without rows gives an empty list, as with every converter above.
        /// </summary>
        private List<Model.AddReferenceDetailsSC> AddReferenceDetailsConverter(System.Data.DataTable dt)
        {
            List<Model.AddReferenceDetailsSC> oList = null;

            if (dt != null)
            {
                //AddReferenceDetails

                oList = dt.Rows.Cast<System.Data.DataRow>().Select(ldAddReference => new Model.AddReferenceDetailsSC()
                {
                    CREFCDNO = BLL.bllBase.String(ldAddReference[LDentity.AddReferenceDetailsSC.CREFCDNO], true),
                    CREFCD = BLL.bllBase.String(ldAddReference[LDentity.AddReferenceDetailsSC.CREFCD], true),
                    CREFNAME = BLL.bllBase.String(ldAddReference[LDentity.AddReferenceDetailsSC.CREFNAME], true)

                    //END
                }).ToList();
            }

            return oList;
        }
        #endregion

        #region Back Office I Data. 
        /// <summary>
        /// Show record for LDBackOfficeI..
        /// </summary>
        /// <returns></returns>

        public Model.clsZipFile getBackOfficeI(string tcClientCode, string tcClientName)
        {
            // Runs two queries under the stored user: LDBackOfficeI keyed by client code and
            // getDebaaredGrid keyed by client name. The two lists can therefore come from
            // different keys, and tcClientName is used only for the grid query.
            System.Data.DataTable dt = new System.Data.DataTable();

            // Each DAL call creates its own dalBackOffice with CurrUserObj; the object is not
            // kept, so no connection or state passes from this query to the next.
            dt = new DAL.dalBackOffice(CurrUserObj).LDBackOfficeI(tcClientCode);

            // The first list is built before dt is reassigned, because the next line replaces the
            // table reference with the grid result.
            List<Model.LDBackOfficeISC> lstLDBackOfficeI = LDBackOfficeISCConverter(dt);

            // The grid query takes the client name, not the code, so two clients with the same
            // name would be resolved by whatever rows this query returns.
            dt = new DAL.dalBackOffice(CurrUserObj).getDebaaredGrid(tcClientName);

            // The grid table goes through the grid converter, which fills the address and contact
            // fields of the same LDBackOfficeISC type.
            List<Model.LDBackOfficeISC> lstLDBackOfficeIGrid = LDBackOfficeISCConverterGrid(dt);
            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // Each list becomes one byte array through Compressor.ExeByte with an empty string
            // argument. The arrays go to AddCollection in this order: the main record list first,
            // the grid list second. Swapping them changes which list sits in each slot of the
            // returned container.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstLDBackOfficeI, string.Empty),
                                                                    Compressor.ExeByte(lstLDBackOfficeIGrid, string.Empty)
            });

            // Execute gets the container list with the arguments true, false and an empty string,
            // the same three arguments every public method in this class passes.
            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region Back Office II Data
        /// <summary>
        /// Show record for LDBackOfficeII
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getBackOfficeII(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // A single query and a single list, so the converter's result goes to Execute directly
            // without ExeByte or AddCollection. A null table reaches Execute as a null list,
            // because BackOfficeDataIISCConverter returns null in that case.
            dt = new DAL.dalBackOffice(CurrUserObj).LDBackOfficeII(tcClientCode);

            // The payload here is a plain list of BackOfficeDataIISC, while methods with several
            // queries send a ListContainer list, so readers of the two kinds of result need to
            // expect different contents.
            return Compressor.Execute((BackOfficeDataIISCConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region Back Office III Data
        /// <summary>
        /// Show record for LDBackOfficeIII
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getBackOfficeIII(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // Calls LDBackOfficeIII and maps the result with BackOfficeDataIIISCConverter, the
            // converter with the dealer, team and introducer fields.
            dt = new DAL.dalBackOffice(CurrUserObj).LDBackOfficeIII(tcClientCode);

            // Like getBackOfficeII, it passes its single list straight to Execute without a
            // container.
            return Compressor.Execute((BackOfficeDataIIISCConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region Brokerage Data
        /// <summary>
        /// Show record for LDBrokerage
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getBrokerage(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // Runs four queries for the same client code, for jobbing, delivery, extra and
            // turnover brokerage, each on its own dalBackOffice. Each result is converted before
            // the next query overwrites dt.
            dt = new DAL.dalBackOffice(CurrUserObj).LDJobbingBrokerage(tcClientCode);

            // The jobbing list has only the J group set on each BrokerageSC.
            List<Model.BrokerageSC> lstBrokerageBP = BrokerageSCConverterBP(dt);

            // Same client code as the jobbing query; the delivery table replaces the jobbing one
            // in dt only after it has been converted.
            dt = new DAL.dalBackOffice(CurrUserObj).LDDeliveryBrokerage(tcClientCode);

            // The delivery list has only the D group set.
            List<Model.BrokerageSC> lstBrokerageUSP = BrokerageSCConverterUSP(dt);

            // The extra brokerage query; its converter puts the brokerage value in Zalrifenage.
            dt = new DAL.dalBackOffice(CurrUserObj).LDExtraBrokerage(tcClientCode);

            // The extra list has the E group plus Zalrifenage set.
            List<Model.BrokerageSC> lstBrokerageSPP = BrokerageSCConverterPP(dt);

            // The turnover query is the last of the four and uses the same client code.
            dt = new DAL.dalBackOffice(CurrUserObj).LDTurnOverBrokerage(tcClientCode);

            // The turnover list has only the T group set.
            List<Model.BrokerageSC> lstBrokerageUSII = BrokerageSCConverterUSII(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // The four arrays are added in query order: jobbing, delivery, extra, turnover. All
            // four lists hold BrokerageSC objects, so apart from which properties are filled,
            // position is what separates them. Reordering these lines changes what sits in each
            // slot of the container.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstBrokerageBP, string.Empty),
                                                                    Compressor.ExeByte(lstBrokerageUSP, string.Empty),
                                                                    Compressor.ExeByte(lstBrokerageSPP, string.Empty),
                                                                    Compressor.ExeByte(lstBrokerageUSII, string.Empty)
            });

            // The container of four arrays is packaged with the same Execute arguments as every
            // other method here.
            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region User Difined Details II
        /// <summary>
        /// Show record for LDUserDefineDetailsII.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getUserDefineDetailII(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // One query and one list of UserDefineDetailsIISC, passed straight to Execute like
            // getBackOfficeII.
            dt = new DAL.dalBackOffice(CurrUserObj).LDUserDefineDetailsII(tcClientCode);

            return Compressor.Execute((UserDefineDetailsIISCConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region User Difined
        /// <summary>
        /// Show record for LDUserDefine.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getUserDefine(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // The single argument carries two keys separated by '|'. For example, "C001|G01"
            // splits into "C001" for the main query and "G01" for the grid query. Parts after the
            // second are ignored. A string without '|' leaves arr with one element, so GetValue(1)
            // throws IndexOutOfRangeException after the main query has already run. A null
            // argument throws before any query runs.
            string[] arr = tcClientCode.Split('|');

            // The first part goes to LDUserDefine, and its rows go to UserDefineSCConverterI for
            // fields 1 to 9 and the correspondence fields.
            dt = new DAL.dalBackOffice(CurrUserObj).LDUserDefine(arr.GetValue(0).ToString());
            List<Model.UserDefineSC> lstUserDefine = UserDefineSCConverterI(dt);

            // The second part keys the grid query and need not equal the first part; its rows
            // become exchange and brokerage entries through UserDefineSCConverterII.
            dt = new DAL.dalBackOffice(CurrUserObj).LDUserDefineGrid(arr.GetValue(1).ToString());
            List<Model.UserDefineSC> lstUserDefine1 = UserDefineSCConverterII(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // The main list is placed first and the grid list second, matching the order of the
            // two split parts.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstUserDefine, string.Empty),
                                                                    Compressor.ExeByte(lstUserDefine1, string.Empty)
            });

            // Packaged with the same Execute arguments as the other multi-list methods.
            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region SmsInformation Data
        /// <summary>
        /// Show record for LDSmsInformation
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getSmsInfo(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // Both queries use the same client code. The detail list is converted before dt is
            // reused for the report grid.
            dt = new DAL.dalBackOffice(CurrUserObj).LDSmsInformation(tcClientCode);

            // The detail list holds numbers, names and reference fields, with the grid fields at
            // their defaults.
            List<Model.SmsInfoSC> lstSmsInformation = SmsInformationConverter(dt);

            // The report grid for the same client; its indicator column becomes a boolean in the
            // converter.
            dt = new DAL.dalBackOffice(CurrUserObj).LDSmsGridInform(tcClientCode);

            // The grid list holds only the g-prefixed fields on SmsInfoSC.
            List<Model.SmsInfoSC> lstsmsInformGrid = SmsGridInformConverter(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // The detail list goes first and the grid list second; both carry SmsInfoSC, so slot
            // order is what separates them.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstSmsInformation, string.Empty),
                                                                    Compressor.ExeByte(lstsmsInformGrid, string.Empty)
            });

            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region ClientStatus Data
        /// <summary>
        /// Show record for LDClientStatus.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getClientStatus(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // One query whose rows each hold the four sub-code slots; no container is built.
            dt = new DAL.dalBackOffice(CurrUserObj).LDClientStatus(tcClientCode);
            // The ClientStatusSC list is passed directly to Execute, so a null table arrives as a
            // null list.
            return Compressor.Execute((ClientStatusConverter(dt)), true, false, string.Empty);

        }
        #endregion

        #region Backoffice IV Data
        /// <summary>
        /// Show record for LDBasicDataIV
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getBasicDataIV(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // One query for the nominee and flag data, converted by BackOfficeIVSCConverter and
            // passed directly to Execute.
            dt = new DAL.dalBackOffice(CurrUserObj).LDBasicDataIV(tcClientCode);

            return Compressor.Execute((BackOfficeIVSCConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region Joint Holder
        /// <summary>
        /// Show record for LDJointHolder.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getJointHolder(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // One query; each joint holder row yields one JointHolderSC carrying both holder
            // blocks, passed directly to Execute.
            dt = new DAL.dalBackOffice(CurrUserObj).LDJointHolder(tcClientCode);

            return Compressor.Execute((JointHolderConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region Ucc Details
        /// <summary>
        /// Show record for LDUCCDetails.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getUccDetails(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // One query for the UCC document details, converted and passed directly to Execute
            // with no container.
            dt = new DAL.dalBackOffice(CurrUserObj).LDUCCDetails(tcClientCode);

            return Compressor.Execute((UCCDetailsConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region Generic Option I
        /// <summary>
        /// Show record for LDGenericOptionI.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getGenOptionI(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // Both queries use the same client code. The options list is converted before dt is
            // reused for the per-exchange grid.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionI(tcClientCode);
            List<Model.GenOptionISC> lstGenOption = GenOptionIConverter(dt);

            // Its rows become GenOptionISC objects with the "N"-means-false booleans.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionIGrid(tcClientCode);

            List<Model.GenOptionISC> lstGenOptionGrid = GenOptionIConverterGrid(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // The options list goes first and the grid list second; both are GenOptionISC, so
            // their slot tells them apart.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstGenOption, string.Empty),
                                                                    Compressor.ExeByte(lstGenOptionGrid, string.Empty)
            });

            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region Generic Option II
        /// <summary>
        /// Show record for LDGenericOptionII.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getGenOptionII(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // Same two-query pattern as getGenOptionI, using the option II query and then the
            // depository grid for the same code.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionII(tcClientCode);

            List<Model.GenOptionIISC> lstGenOption = GenOptionIIConverter(dt);

            // Grid rows become GenOptionIISC objects with the four "N"-means-false booleans.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionIIGrid(tcClientCode);

            List<Model.GenOptionIISC> lstGenOptionGrid = GenOptionIIConverterGrid(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // Options first, depository grid second.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstGenOption, string.Empty),
                                                                    Compressor.ExeByte(lstGenOptionGrid, string.Empty)
            });

            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region Generic Option III
        /// <summary>
        /// Show record for LDGenericOptionIII.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getGenOptionIII(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // One query converted by GenOptionIIIConverter and passed directly to Execute.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionIII(tcClientCode);

            return Compressor.Execute((GenOptionIIIConverter(dt)), true, false, string.Empty);
        }
        #endregion

        #region Generic Option IV
        /// <summary>
        /// Show record for LDGenericOptionIV.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getGenOptionIV(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // The option IV query carries the four sub-code blocks and the limit fields for this
            // code.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionIV(tcClientCode);

            List<Model.GenOptionIVSC> lstGenOption = GenOptionIVConverter(dt);

            // The year grid for the same client code.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionIVGrid(tcClientCode);

            // GenOptionIVConverterI is the year-grid converter, filling only the year, income, net
            // worth and profile fields.
            List<Model.GenOptionIVSC> lstGenOptionGrid = GenOptionIVConverterI(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // The options list is first and the year grid second.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstGenOption, string.Empty),
                                                                    Compressor.ExeByte(lstGenOptionGrid, string.Empty)
            });

            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region Generic Option V
        /// <summary>
        /// Show record for LDGenericOptionVTA.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getGenOptionV(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // The option V query, converted with column constants taken from
            // LDentity.GenOptionIVSC.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionV(tcClientCode);

            List<Model.GenOptionVSC> lstGenOption = GenOptionVConverter(dt);

            // The bank account grid for the same code.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionVGrid(tcClientCode);

            // GenOptionVConverter2 is the bank grid converter, one object per account row.
            List<Model.GenOptionVSC> lstGenOptionGrid = GenOptionVConverter2(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // Options first, bank grid second.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstGenOption, string.Empty),
                                                                    Compressor.ExeByte(lstGenOptionGrid, string.Empty)
            });

            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region Generic Option VI
        /// <summary>
        /// Show record for LDGenericOptionVTI.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getGenOptionVI(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // Runs three queries for the same client code: the options, the segment grid and the
            // product grid. Each result is converted before dt is overwritten.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionVI(tcClientCode);

            List<Model.GenOptionVISC> lstGenOption = GenOptionVIConverter(dt);

            // The segment grid; its converter derives SCFLAG with the only-"Y"-is-true rule.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionVIGridI(tcClientCode);

            // The segment list keeps the status text alongside its boolean.
            List<Model.GenOptionVISC> lstGenOptionGridI = GenOptionVIConverterGridI(dt);

            // The product grid; its table must carry CSEGMENTACTIVATED, because PCFLAG is read
            // from that column.
            dt = new DAL.dalBackOffice(CurrUserObj).LDGenOptionVIGridII(tcClientCode);

            List<Model.GenOptionVISC> lstGenOptionGridII = GenOptionVIConverterGridII(dt);

            List<Model.ListContainer> lstListContainer = new List<Model.ListContainer>();

            // Three arrays in query order: options, segment grid, product grid. All hold
            // GenOptionVISC, so position separates them.
            lstListContainer = Compressor.AddCollection(new byte[][]{
                                                                    Compressor.ExeByte(lstGenOption, string.Empty),
                                                                    Compressor.ExeByte(lstGenOptionGridI, string.Empty),
                                                                    Compressor.ExeByte(lstGenOptionGridII, string.Empty)
            });

            // Packaged with the same Execute arguments as the other methods.
            return Compressor.Execute(lstListContainer, true, false, string.Empty);
        }
        #endregion

        #region AddReferenceDetails
        /// <summary>
        /// Show record for AddReferenceDetails.
        /// </summary>
        /// <returns></returns>
        public Model.clsZipFile getReferenceMaster(string tcClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            // One query for the reference master of this client code, converted into
            // AddReferenceDetailsSC objects.
            dt = new DAL.dalBackOffice(CurrUserObj).LDAddReferenceMaster(tcClientCode);

            // Passed directly to Execute; a null table arrives as a null list and a table without
            // rows as an empty one.
            return Compressor.Execute((AddReferenceDetailsConverter(dt)), true, false, string.Empty);
        }
        #endregion
        #endregion

    }
}
