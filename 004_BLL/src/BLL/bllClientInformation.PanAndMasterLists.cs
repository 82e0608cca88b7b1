/*
 * Verifies a PAN number against a remote service and turns database tables into lists of model
 * objects for bllClientInformation. VerifyPANNo reads its endpoint, sender, certificate and
 * password settings through bllBase.WebConfigVal. It signs "Sender|PAN" as a detached CMS
 * signature and posts it over TLS, offering the same certificate as the client certificate. It
 * then stores the raw reply through the data layer and returns it with a description of the
 * reply's leading code. The private To... mappers and the public FillCentralKycDetailsSC each turn
 * every DataRow into one model object, reading columns named by that model's DataPropertyName
 * constants. Several mappers append an empty code/name entry, and ToClientDetailsUnmasked adds
 * masked copies of the client code and PAN unless checkUnmaskedrole allows clear values.
 */
#region Using Directives
#region Default
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
#endregion
#region Addon
using Model;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.ServiceModel.Channels;
using System.Windows.Forms;

#endregion
#endregion
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// On success, returns "Pan Information : " followed by the service reply. When the reply
        /// is non-empty, it also appends "|" and the description of its first field. For a reply
        /// "X|rest" the result is "Pan Information : X|rest|" plus
        /// GetPanVerificationCodeDescription("X"). A blank PAN, missing settings, a missing
        /// certificate file, a signing error or an HTTP failure all reach the caller as exceptions.
        /// </summary>
        public string VerifyPANNo(string vClientCode, string vPanNo)
        {
            // Built up in stages: first the raw reply, then the reply with its description
            // appended, then with the prefix added.
            string responseFromServer = string.Empty;
            string signedText = string.Empty;
            try
            {
                // A null, empty or whitespace PAN skips the whole request and throws the
                // Please_Enter_Pan_No_First message, so no setting is read and nothing is written
                // to the database.
                if (!string.IsNullOrWhiteSpace(vPanNo))
                {
                    // Every setting is read on each call through bllBase.WebConfigVal with
                    // CurrUserObj. Whatever an absent key yields, the IsNullOrWhiteSpace checks
                    // below treat it as missing.
                    string Url_path = System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "PanVerification_URL"));
                    string Sender = System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "PanVerification_Sender"));
                    string SerialNumber = System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "CertificatePath_Serialnumber"));
                    string Id = System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "CertificatePath_ID"));
                    string CertificatePassword = System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "CertificatePassword"));
                    // The stored password is decrypted with Model.Encryption.EncryptionAlgorithm
                    // using AesManaged. A blank stored value becomes "" without any decrypt call
                    // and then fails the password check below.
                    string myCertificatePassword = string.IsNullOrWhiteSpace(CertificatePassword) ? "" : Model.Encryption.EncryptionAlgorithm.Decrypt<System.Security.Cryptography.AesManaged>(CertificatePassword);
                    string certificatepath = System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "CertificatePath"));
                    // The certificate setting is appended directly to this base directory, both
                    // for the existence check and for loading, so the setting acts as a path
                    // relative to the application folder.
                    string webrootpath = AppDomain.CurrentDomain.BaseDirectory;

                    // The checks run in this order, so the first missing item decides which
                    // message is thrown: URL, serial number, sender, password, then the
                    // certificate file.
                    if (string.IsNullOrWhiteSpace(Url_path)) throw new Exception(Model.Enum.Language.Fieldmenu.Url_not_found.GetDescription());
                    if (string.IsNullOrWhiteSpace(SerialNumber)) throw new Exception(Model.Enum.Language.Fieldmenu.CertificatePath_Serialnumber_not_found.GetDescription());
                    if (string.IsNullOrWhiteSpace(Sender)) throw new Exception(Model.Enum.Language.AccessRight.User_type_name_is_a_required_field.GetDescription());
                    if (string.IsNullOrWhiteSpace(myCertificatePassword)) throw new Exception(Model.Enum.Language.Fieldmenu.Invalid_Certificate_Password.GetDescription());
                    // The file check runs only when a certificate path is configured. Its message
                    // includes the configured path and the base directory to show where the file
                    // was looked for.
                    if (!string.IsNullOrWhiteSpace(certificatepath)) if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + certificatepath)) throw new Exception(Model.Enum.Language.Fieldmenu.Certificate_not_found.GetDescription() + certificatepath + "\r\n:" + webrootpath);
                    // The signed content is the ASCII bytes of sender and PAN joined by "|". The
                    // signature is detached, so the service receives this text only through the
                    // Sender form field built below.
                    byte[] encodedText = System.Text.Encoding.ASCII.GetBytes(Sender + "|" + vPanNo);
                    signedText = Url_path ?? "";

                    // Replaced in both branches below; this instance only gives the variable a
                    // starting value.
                    System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2();
                    // With no password, the certificate is taken from the default X509Store (the
                    // current user's personal store) by the configured serial number. Otherwise it
                    // is loaded from the file with the decrypted password.
                    if (string.IsNullOrWhiteSpace(myCertificatePassword))
                    {
                        X509Store store = new X509Store();
                        // Read-only access is enough, because the store is only searched.
                        store.Open(OpenFlags.ReadOnly);
                        X509Certificate2Collection collection = store.Certificates;

                        // With validOnly set to false, Find returns matches whether or not their
                        // chain validates. Indexing [0] throws when no certificate has that serial
                        // number, and that exception ends in the catch.
                        X509Certificate2Collection certificate = collection.Find(X509FindType.FindBySerialNumber, SerialNumber, false);
                        cert = certificate[0];
                    }
                    else
                    {
                        string path = System.Convert.ToString(webrootpath + certificatepath);
                        // Loads the certificate file with the decrypted password. A wrong password
                        // or unreadable file throws here. The loaded certificate both signs the
                        // payload and is attached as the TLS client certificate further down.
                        cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(webrootpath + certificatepath, myCertificatePassword);
                    }
                    System.Security.Cryptography.Pkcs.ContentInfo contentInfo = new System.Security.Cryptography.Pkcs.ContentInfo(encodedText);
                    // The true argument makes the signature detached: Encode below yields the CMS
                    // message with signer information but without the "Sender|PAN" bytes.
                    System.Security.Cryptography.Pkcs.SignedCms signedCms = new System.Security.Cryptography.Pkcs.SignedCms(contentInfo, true);
                    // The signer is identified inside the signed data by the certificate's issuer
                    // name and serial number, which the receiver uses to find the matching public
                    // certificate.
                    System.Security.Cryptography.Pkcs.CmsSigner cmsSigner = new System.Security.Cryptography.Pkcs.CmsSigner(System.Security.Cryptography.Pkcs.SubjectIdentifierType.IssuerAndSerialNumber, cert);
                    // The second argument is the silent flag. False permits a user prompt if the
                    // private key requires one; a key without access throws here.
                    signedCms.ComputeSignature(cmsSigner, false);
                    // The same variable now holds the encoded CMS message instead of the plain
                    // payload bytes.
                    encodedText = signedCms.Encode();
                    // The Base64 form of the CMS message is what travels in the Signature field.
                    string base64string = System.Convert.ToBase64String(encodedText);

                    HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(Url_path);
                    // Each value is percent-escaped with Uri.EscapeDataString, so the "|" travels
                    // as "%7C" and the Base64 characters "+", "/" and "=" are escaped too. For
                    // example, sender "S1" and PAN "ABCDE1234F" give "Sender=S1%7CABCDE1234F".
                    string data = "Sender=" + Uri.EscapeDataString(Sender + "|" + vPanNo);
                    data = data + "&Signature=" + Uri.EscapeDataString(base64string);
                    // The field order is Sender, Signature, Id, each joined with "&" as a standard
                    // URL-encoded form body.
                    data = data + "&Id=" + Uri.EscapeDataString(Id);

                    // Escaped text and the fixed field names are all ASCII, so this encoding turns
                    // each character into exactly one byte.
                    byte[] encodedTextrequest = (System.Text.Encoding.ASCII.GetBytes(data));

                    httpRequest.Method = "POST";
                    httpRequest.ContentType = "application/x-www-form-urlencoded";
                    // ContentLength must equal the bytes written to the request stream. It does
                    // here because the body is pure ASCII, so the character count and the byte
                    // count are the same.
                    httpRequest.ContentLength = data.Length;
                    // Presents the signing certificate for mutual TLS, so the server can
                    // authenticate the caller during the handshake as well as through the
                    // signature.
                    var certificate_ = httpRequest.ClientCertificates.Add(cert);
                    // ServicePointManager settings are process-wide, so this line and the next
                    // also apply to later HttpWebRequest calls elsewhere in the same application.
                    ServicePointManager.Expect100Continue = true;
                    // From now on a server certificate is accepted only when
                    // ValidateServerCertificate reports no policy errors.
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                    // Getting the request stream opens the connection. Disposing it after the
                    // single Write completes the body before the response is requested.
                    using (var dataStream = httpRequest.GetRequestStream())
                        dataStream.Write(encodedTextrequest, 0, encodedTextrequest.Length);

                    // GetResponse throws WebException for HTTP error statuses and connection
                    // failures, which goes to the catch and is rethrown.
                    HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse();
                    StreamReader reader = new StreamReader(response.GetResponseStream());
                    // The whole reply is read as text. It is then passed to InsertPanVerification
                    // before any change, so the database receives exactly what the service sent.
                    responseFromServer = reader.ReadToEnd();
                    //InsertPanVerification
                    string Flag = new DAL.dalClientInformation(CurrUserObj).InsertPanVerification(responseFromServer);
                    // Only a non-empty reply gets a description appended. An empty reply ends as
                    // just "Pan Information : ".
                    if (!string.IsNullOrWhiteSpace(responseFromServer))
                    {
                        // The text before the first "|" is treated as the verification code. A
                        // reply without any "|" makes IndexOf return -1, and then Substring
                        // throws, which goes to the catch.
                        string sVer_Code = GetPanVerificationCodeDescription(responseFromServer.Substring(0, responseFromServer.IndexOf("|")));
                        // The original reply is kept whole, and the description becomes one more
                        // "|"-separated field at its end.
                        string sNewVer_Code = responseFromServer + "|" + sVer_Code;
                        responseFromServer = sNewVer_Code;
                    }
                    // The prefix is added on every successful path, including an empty reply.
                    responseFromServer = "Pan Information : " + responseFromServer;
                }
                else
                    throw new Exception(Model.Enum.Language.ClientInformation.Please_Enter_Pan_No_First.GetDescription());

            }
            catch (Exception ex)
            {
                responseFromServer = "Exception : " + ex.Message;
                // Every failure leaves through this rethrow, including the validation messages
                // thrown above. Callers receive the exception, and the method returns a value only
                // on success.
                throw ex;
            }
            return responseFromServer;
        }
        /// <summary>
        /// Used during the TLS handshake for the PAN request. It accepts the server only when the
        /// platform found no name mismatch, no chain error and no missing certificate.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslpolicyerrors)
        {
            return sslpolicyerrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Maps each row to a getdematdetails from the four columns named in
        /// getdematdetails.DataPropertyName. halting is read as decimal?, so a database null stays
        /// null instead of throwing.
        /// </summary>
        private List<getdematdetails> ToDematDetails(DataTable vDataTable)
        {
            // The list starts empty, so a null table returns an empty list rather than null. The
            // same holds for the other mappers below.
            List<getdematdetails> lgetdematdetails = new List<getdematdetails>();
            // The empty finally adds no handling, here and in the other mappers. A missing column
            // (ArgumentException) or a column of another type (InvalidCastException) passes
            // straight out of the method.
            try
            {
                if (vDataTable != null)
                    lgetdematdetails = vDataTable.Rows.Cast<DataRow>().Select(x => new getdematdetails()
                    {
                        CDpid = x.Field<string>(getdematdetails.DataPropertyName.CDpid),
                        COpname = x.Field<string>(getdematdetails.DataPropertyName.COpname),
                        CDpclientcode = x.Field<string>(getdematdetails.DataPropertyName.CDpclientcode),
                        halting = x.Field<decimal?>(getdematdetails.DataPropertyName.halting)
                    }).ToList();
            }
            finally { }
            return lgetdematdetails;
        }

        /// <summary>
        /// Unlike the other mappers, there is no null check here, so a null table throws
        /// NullReferenceException when Rows is read. An empty table gives an empty list.
        /// </summary>
        private List<GetFirmBehaviourSC> ToFirmBehaviours(DataTable vDataTable)
        {
            List<GetFirmBehaviourSC> lgetFirmBehaviourSC = new List<GetFirmBehaviourSC>();
            try
            {
                lgetFirmBehaviourSC = vDataTable.Rows.Cast<DataRow>().Select(x => new GetFirmBehaviourSC()
                {
                    CBfirmcode = x.Field<string>(GetFirmBehaviourSC.DataPropertyName.CBfirmcode),
                    CBfirmname = x.Field<string>(GetFirmBehaviourSC.DataPropertyName.CBfirmname)
                }).ToList();
            }
            finally { }
            return lgetFirmBehaviourSC;
        }

        /// <summary>
        /// Maps six string columns per row: company, branch, code, value, category name and
        /// category. Database nulls become null strings, and a null table gives an empty list.
        /// </summary>
        private List<ClientUccCategoryMasterSC> ToUccCategories(DataTable vDataTable)
        {
            List<ClientUccCategoryMasterSC> lList = new List<ClientUccCategoryMasterSC>();
            try
            {
                if (vDataTable != null)
                    lList = vDataTable.Rows.Cast<DataRow>().Select(x => new ClientUccCategoryMasterSC()
                    {
                        CCOMPANYCODE = x.Field<string>(ClientUccCategoryMasterSC.DataPropertyName.CCOMPANYCODE),
                        CBRANCHCODE = x.Field<string>(ClientUccCategoryMasterSC.DataPropertyName.CBRANCHCODE),

                        Ccode = x.Field<string>(ClientUccCategoryMasterSC.DataPropertyName.Ccode),
                        Cval = x.Field<string>(ClientUccCategoryMasterSC.DataPropertyName.Cval),
                        CCategoryName = x.Field<string>(ClientUccCategoryMasterSC.DataPropertyName.CCategoryName),
                        Ccategory = x.Field<string>(ClientUccCategoryMasterSC.DataPropertyName.CCategory),

                    }).ToList();
            }
            finally { }
            return lList;
        }

        /// <summary>
        /// Each row gives a proof type code and its description. A null table gives an empty list.
        /// </summary>
        private List<NomineeProofID> ToNomineeProofs(DataTable vDataTable)
        {
            List<NomineeProofID> lList = new List<NomineeProofID>();
            try
            {
                if (vDataTable != null)
                    lList = vDataTable.Rows.Cast<DataRow>().Select(x => new NomineeProofID()
                    {
                        cTypeProofCode = x.Field<string>(NomineeProofID.DataPropertyName.cTypeProofCode),
                        cTypeProofDesc = x.Field<string>(NomineeProofID.DataPropertyName.cTypeProofDesc),
                    }).ToList();
            }
            finally { }
            return lList;
        }

        /// <summary>
        /// Maps the code, description and identification type columns of each row. Rows keep the
        /// order the table holds them in.
        /// </summary>
        private List<getRiskProfileMaster> ToRiskProfiles(DataTable vDataTable)
        {
            List<getRiskProfileMaster> lgetRiskProfileMasterClass = new List<getRiskProfileMaster>();
            try
            {
                if (vDataTable != null)
                    lgetRiskProfileMasterClass = vDataTable.Rows.Cast<DataRow>().Select(x => new getRiskProfileMaster()
                    {
                        CRiskProfileCode = x.Field<string>(getRiskProfileMaster.DataPropertyName.CRiskProfileCode),
                        CRiskProfileDesc = x.Field<string>(getRiskProfileMaster.DataPropertyName.CRiskProfileDesc),
                        CIdentificationType = x.Field<string>(getRiskProfileMaster.DataPropertyName.CIdentificationType)
                    }).ToList();
            }
            finally { }
            return lgetRiskProfileMasterClass;
        }

        /// <summary>
        /// Maps code and name per row, then adds a trailing blank entry, as the dealer, current
        /// dealer, real family and team leader mappers also do.
        /// </summary>
        private List<getSubFamilySC> ToSubFamilies(DataTable vDataTable)
        {
            List<getSubFamilySC> lgetSubFamilySC = new List<getSubFamilySC>();
            try
            {
                if (vDataTable != null)
                    lgetSubFamilySC = vDataTable.Rows.Cast<DataRow>().Select(x => new getSubFamilySC()
                    {
                        CSubFamilycode = x.Field<string>(getSubFamilySC.DataPropertyName.CSubFamilycode),
                        CSubFamilyname = x.Field<string>(getSubFamilySC.DataPropertyName.CSubFamilyname)
                    }).ToList();
                // The list is created before the try and only replaced by ToList, so it is never
                // null here. The blank entry is therefore always appended last, and a null or
                // empty table yields a one-item list holding only that entry.
                if (lgetSubFamilySC != null) lgetSubFamilySC.Add(new getSubFamilySC() { CSubFamilycode = "", CSubFamilyname = "" });
            }
            finally { }
            return lgetSubFamilySC;
        }

        private List<getGroupMasterSC> ToGroupMasters(DataTable vDataTable)
        {
            List<getGroupMasterSC> lgetGroupMasterSC = new List<getGroupMasterSC>();
            try
            {
                // The Rows.Count guard means an empty table skips the projection. The result is
                // the same empty list the projection would give, and unlike the sibling mappers no
                // blank entry is added.
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                {
                    lgetGroupMasterSC = vDataTable.Rows.Cast<DataRow>().Select(x => new getGroupMasterSC()
                    {
                        CGroupcode = x.Field<string>(getGroupMasterSC.DataPropertyName.CGroupcode),
                        CGroupname = x.Field<string>(getGroupMasterSC.DataPropertyName.CGroupname)
                    }).ToList();
                }
            }
            finally { }
            return lgetGroupMasterSC;
        }

        /// <summary>
        /// Public, unlike the other mappers, so code outside this class can turn a key/value table
        /// into CentralKycDetailsSC objects. A null table gives an empty list.
        /// </summary>
        public List<CentralKycDetailsSC> FillCentralKycDetailsSC(DataTable vDataTable, bool lbUnmask)
        {
            List<CentralKycDetailsSC> lgetCentralKycDetails = new List<CentralKycDetailsSC>();
            try
            {
                if (vDataTable != null)
                    lgetCentralKycDetails = vDataTable.Rows.Cast<DataRow>().Select(x => new CentralKycDetailsSC()
                    {
                        CKey = x.Field<string>(CentralKycDetailsSC.DataPropertyName.CKey),
                        CValue = x.Field<string>(CentralKycDetailsSC.DataPropertyName.CValue)
                    }).ToList();
            }
            finally { }
            return lgetCentralKycDetails;
        }

        /// <summary>
        /// Maps reference code and name per row. No blank entry is added, so an empty table stays
        /// an empty list.
        /// </summary>
        private List<getReferenceCodeSC> ToReferenceCodes(DataTable vDataTable)
        {
            List<getReferenceCodeSC> lgetReferenceCodeSC = new List<getReferenceCodeSC>();
            try
            {
                if (vDataTable != null)
                    lgetReferenceCodeSC = vDataTable.Rows.Cast<DataRow>().Select(x => new getReferenceCodeSC()
                    {
                        CReferenceCode = x.Field<string>(getReferenceCodeSC.DataPropertyName.CReferenceCode),
                        CReferenceName = x.Field<string>(getReferenceCodeSC.DataPropertyName.CReferenceName)
                    }).ToList();
            }
            finally { }
            return lgetReferenceCodeSC;
        }
        /// <summary>
        /// Maps the same two columns in the same way as ToReferenceCodes, so both return equal
        /// lists for the same table.
        /// </summary>
        private List<getReferenceCodeSC> ToReferenceCodesChecked(DataTable vDataTable)
        {
            List<getReferenceCodeSC> lgetReferenceCodeSC = new List<getReferenceCodeSC>();
            try
            {
                if (vDataTable != null)
                    lgetReferenceCodeSC = vDataTable.Rows.Cast<DataRow>().Select(x => new getReferenceCodeSC()
                    {
                        CReferenceCode = x.Field<string>(getReferenceCodeSC.DataPropertyName.CReferenceCode),
                        CReferenceName = x.Field<string>(getReferenceCodeSC.DataPropertyName.CReferenceName)
                    }).ToList();
            }
            finally { }
            return lgetReferenceCodeSC;
        }
        /// <summary>
        /// Dealer code and name per row, followed by a blank entry.
        /// </summary>
        private List<getDealerMasterSC> ToDealerMasters(DataTable vDataTable)
        {
            List<getDealerMasterSC> lgetDealerMasterSC = new List<getDealerMasterSC>();
            try
            {
                if (vDataTable != null)
                    lgetDealerMasterSC = vDataTable.Rows.Cast<DataRow>().Select(x => new getDealerMasterSC()
                    {
                        CDealercode = x.Field<string>(getDealerMasterSC.DataPropertyName.CDealercode),
                        CDealername = x.Field<string>(getDealerMasterSC.DataPropertyName.CDealername)
                    }).ToList();
                // Always runs, because the list is never null at this point. Three dealer rows
                // give four entries, the last with empty code and name.
                if (lgetDealerMasterSC != null) lgetDealerMasterSC.Add(new getDealerMasterSC() { CDealercode = "", CDealername = "" });
            }
            finally { }
            return lgetDealerMasterSC;
        }

        /// <summary>
        /// Current-dealer code and name per row, followed by a blank entry, in the same pattern as
        /// ToDealerMasters.
        /// </summary>
        private List<getCurDealerMasterSC> ToCurDealerMasters(DataTable vDataTable)
        {
            List<getCurDealerMasterSC> lgetCurDealerMasterSC = new List<getCurDealerMasterSC>();
            try
            {
                if (vDataTable != null)
                    lgetCurDealerMasterSC = vDataTable.Rows.Cast<DataRow>().Select(x => new getCurDealerMasterSC()
                    {
                        CurDealercode = x.Field<string>(getCurDealerMasterSC.DataPropertyName.CurDealercode),
                        CurDealername = x.Field<string>(getCurDealerMasterSC.DataPropertyName.CurDealername)
                    }).ToList();
                // Always appends the empty entry, so even a null table returns one item.
                if (lgetCurDealerMasterSC != null) lgetCurDealerMasterSC.Add(new getCurDealerMasterSC() { CurDealercode = "", CurDealername = "" });
            }
            finally { }
            return lgetCurDealerMasterSC;
        }

        /// <summary>
        /// Real-family code and name per row, followed by a blank entry.
        /// </summary>
        private List<getRealFamilyMasterSC> ToRealFamilyMasters(DataTable vDataTable)
        {
            List<getRealFamilyMasterSC> lgetRealFamilyMaster = new List<getRealFamilyMasterSC>();
            try
            {
                if (vDataTable != null)
                    lgetRealFamilyMaster = vDataTable.Rows.Cast<DataRow>().Select(x => new getRealFamilyMasterSC()
                    {
                        CRealFamilycode = x.Field<string>(getRealFamilyMasterSC.DataPropertyName.CRealFamilycode),
                        CRealFamilyname = x.Field<string>(getRealFamilyMasterSC.DataPropertyName.CRealFamilyname)
                    }).ToList();
                // Always appends the empty entry last, after all mapped rows.
                if (lgetRealFamilyMaster != null) lgetRealFamilyMaster.Add(new getRealFamilyMasterSC() { CRealFamilycode = "", CRealFamilyname = "" });
            }
            finally { }
            return lgetRealFamilyMaster;
        }

        /// <summary>
        /// Builds a full client record per row. Every listed column must exist in the table,
        /// because Field throws for an unknown column name. excsebusinessat, clientact and seqno
        /// are read as non-nullable decimal, so a database null in any of them throws
        /// InvalidCastException.
        /// </summary>
        private List<getClientDetailsSC> ToClientDetailsUnmasked(DataTable vDataTable)
        {
            List<getClientDetailsSC> lgetClientDetailsClass = new List<getClientDetailsSC>();
            // checkUnmaskedrole is called once, before any row is read, so every row in one call
            // gets the same masking decision. It is also called even when the table is null.
            bool unmask_role = checkUnmaskedrole();
            try
            {
                // cclientcode and cpan are always copied in full. Only cclientcode_masked and
                // cpan_masked depend on the role. They hold the clear value when the role allows
                // it; otherwise the value goes through CommonFunction.GetmaskString with 3 and 2
                // for the client code, and 2 and 2 for the PAN.
                if (vDataTable != null)
                    lgetClientDetailsClass = vDataTable.Rows.Cast<DataRow>().Select(x => new getClientDetailsSC()
                    {

                        ccategory = x.Field<string>(getClientDetailsSC.DataPropertyName.ccategory),
                        cclientcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cclientcode),
                        clientfullname = x.Field<string>(getClientDetailsSC.DataPropertyName.clientfullname),
                        cpanno = x.Field<string>(getClientDetailsSC.DataPropertyName.cpanno),
                        cuccno = x.Field<string>(getClientDetailsSC.DataPropertyName.cuccno),
                        cpanstatus = x.Field<string>(getClientDetailsSC.DataPropertyName.cpanstatus),
                        ccountry = x.Field<string>(getClientDetailsSC.DataPropertyName.ccountry),
                        bloodgroup = x.Field<string>(getClientDetailsSC.DataPropertyName.bloodgroup),
                        caddress1 = x.Field<string>(getClientDetailsSC.DataPropertyName.caddress1),
                        caddress2 = x.Field<string>(getClientDetailsSC.DataPropertyName.caddress2),
                        caddress3 = x.Field<string>(getClientDetailsSC.DataPropertyName.caddress3),
                        cemail = x.Field<string>(getClientDetailsSC.DataPropertyName.cemail),
                        cphone1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cphone1),
                        cphone2 = x.Field<string>(getClientDetailsSC.DataPropertyName.cphone2),
                        cphone3 = x.Field<string>(getClientDetailsSC.DataPropertyName.cphone3),
                        excsebusinessat = x.Field<decimal>(getClientDetailsSC.DataPropertyName.excsebusinessat),
                        birthdate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.birthdate),
                        citystate = x.Field<string>(getClientDetailsSC.DataPropertyName.citystate),
                        cifullname = x.Field<string>(getClientDetailsSC.DataPropertyName.cifullname),
                        cdpid = x.Field<string>(getClientDetailsSC.DataPropertyName.cdpid),
                        cdpbrokercode = x.Field<string>(getClientDetailsSC.DataPropertyName.cdpbrokercode),
                        cdpclientcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cdpclientcode),
                        cdptempid = x.Field<string>(getClientDetailsSC.DataPropertyName.cdptempid),
                        depositoryname = x.Field<string>(getClientDetailsSC.DataPropertyName.depositoryname),
                        drno = x.Field<string>(getClientDetailsSC.DataPropertyName.drno),
                        cdpclienttype = x.Field<string>(getClientDetailsSC.DataPropertyName.cdpclienttype),
                        cdp_addr1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_addr1),
                        cdp_addr2 = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_addr2),
                        cdp_addr3 = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_addr3),
                        cdp_pin = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_pin),
                        cdp_city = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_city),
                        cdp_state = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_state),
                        cdp_country = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_country),
                        cdp_mobile = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_mobile),
                        cdp_email = x.Field<string>(getClientDetailsSC.DataPropertyName.cdp_email),
                        cbankname = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankname),
                        cbankacno = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankacno),
                        halting = x.Field<decimal?>(getClientDetailsSC.DataPropertyName.halting),
                        cpartycategory = x.Field<string>(getClientDetailsSC.DataPropertyName.cpartycategory),
                        cclienttype = x.Field<string>(getClientDetailsSC.DataPropertyName.cclienttype),
                        cguardianname = x.Field<string>(getClientDetailsSC.DataPropertyName.cguardianname),
                        crelationship = x.Field<string>(getClientDetailsSC.DataPropertyName.crelationship),
                        cregistrationcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cregistrationcode),
                        crealfamily = x.Field<string>(getClientDetailsSC.DataPropertyName.crealfamily),
                        cgroupcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cgroupcode),
                        csubfamily = x.Field<string>(getClientDetailsSC.DataPropertyName.csubfamily),
                        ccurdealer = x.Field<string>(getClientDetailsSC.DataPropertyName.ccurdealer),
                        dealername = x.Field<string>(getClientDetailsSC.DataPropertyName.dealername),
                        crdealer = x.Field<string>(getClientDetailsSC.DataPropertyName.crdealer),
                        cRiskProfile = x.Field<string>(getClientDetailsSC.DataPropertyName.cRiskProfile),
                        cticketequitycode = x.Field<string>(getClientDetailsSC.DataPropertyName.cticketequitycode),
                        cticketderivcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cticketderivcode),
                        cticketcurrcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cticketcurrcode),
                        cticketcommcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cticketcommcode),
                        cbankgrp = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankgrp),
                        mapinid = x.Field<string>(getClientDetailsSC.DataPropertyName.mapinid),
                        mapid = x.Field<string>(getClientDetailsSC.DataPropertyName.mapid),
                        ccreatedby = x.Field<string>(getClientDetailsSC.DataPropertyName.ccreatedby),
                        ccreateddt = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.ccreateddt),
                        cmodifiedby = x.Field<string>(getClientDetailsSC.DataPropertyName.cmodifiedby),
                        cmodifieddt = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.cmodifieddt),
                        cauthby = x.Field<string>(getClientDetailsSC.DataPropertyName.cauthby),
                        cautodt = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.cautodt),
                        ctrading = x.Field<string>(getClientDetailsSC.DataPropertyName.ctrading),
                        cdemat = x.Field<string>(getClientDetailsSC.DataPropertyName.cdemat),
                        cmandate = x.Field<string>(getClientDetailsSC.DataPropertyName.cmandate),
                        cauthorisedperson = x.Field<string>(getClientDetailsSC.DataPropertyName.cauthorisedperson),
                        cptstatus = x.Field<string>(getClientDetailsSC.DataPropertyName.cptstatus),
                        cptname = x.Field<string>(getClientDetailsSC.DataPropertyName.cptname),
                        cifullname__ = x.Field<string>(getClientDetailsSC.DataPropertyName.cifullname__),
                        clientact = x.Field<decimal>(getClientDetailsSC.DataPropertyName.clientact),
                        ckycno = x.Field<string>(getClientDetailsSC.DataPropertyName.ckycno),
                        gender = x.Field<string>(getClientDetailsSC.DataPropertyName.gender),
                        ckyctype = x.Field<string>(getClientDetailsSC.DataPropertyName.ckyctype),
                        cidentificationtype = x.Field<string>(getClientDetailsSC.DataPropertyName.cidentificationtype),
                        clei_code = x.Field<string>(getClientDetailsSC.DataPropertyName.clei_code),
                        clo_status = x.Field<string>(getClientDetailsSC.DataPropertyName.clo_status),
                        eic_code = x.Field<string>(getClientDetailsSC.DataPropertyName.eic_code),
                        gst_category = x.Field<string>(getClientDetailsSC.DataPropertyName.gst_category),
                        gstin = x.Field<string>(getClientDetailsSC.DataPropertyName.gstin),
                        identitytype = x.Field<string>(getClientDetailsSC.DataPropertyName.identitytype),
                        msg_name = x.Field<string>(getClientDetailsSC.DataPropertyName.msg_name),
                        muinsid = x.Field<string>(getClientDetailsSC.DataPropertyName.muinsid),
                        nationalidentifier = x.Field<string>(getClientDetailsSC.DataPropertyName.nationalidentifier),
                        occupation = x.Field<string>(getClientDetailsSC.DataPropertyName.occupation),
                        cmobileno = x.Field<string>(getClientDetailsSC.DataPropertyName.cmobileno),
                        cemail1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cemail1),
                        cemail_secnd = x.Field<string>(getClientDetailsSC.DataPropertyName.cemail_secnd),
                        cfather = x.Field<string>(getClientDetailsSC.DataPropertyName.cfather),
                        caadhar = x.Field<string>(getClientDetailsSC.DataPropertyName.caadhar),
                        caccttype = x.Field<string>(getClientDetailsSC.DataPropertyName.caccttype),
                        cpan = x.Field<string>(getClientDetailsSC.DataPropertyName.cpan),
                        cbankname1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankname1),
                        cbranch_name = x.Field<string>(getClientDetailsSC.DataPropertyName.cbranch_name),
                        cbankacno1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankacno1),
                        cifsc = x.Field<string>(getClientDetailsSC.DataPropertyName.cifsc),
                        cmicr = x.Field<string>(getClientDetailsSC.DataPropertyName.cmicr),
                        cbankname2 = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankname2),
                        cbranch_name1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cbranch_name1),
                        cbankacno2 = x.Field<string>(getClientDetailsSC.DataPropertyName.cbankacno2),
                        cifsc1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cifsc1),
                        cmicr1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cmicr1),
                        insby = x.Field<string>(getClientDetailsSC.DataPropertyName.insby),
                        Nomineeoption = x.Field<string>(getClientDetailsSC.DataPropertyName.Nomineeoption),
                        nomineesrelationtoappli = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineesrelationtoappli),
                        nomineesrelationtoguardian = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineesrelationtoguardian),
                        nominee1 = x.Field<string>(getClientDetailsSC.DataPropertyName.nominee1),
                        AlloctatedPer1 = x.Field<decimal?>(getClientDetailsSC.DataPropertyName.AlloctatedPer1),
                        nomineeaddress1 = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeaddress1),
                        nomineeproof1type = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeproof1type),
                        nomineeproof1typedesc = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeproof1typedesc),
                        ProofNo1 = x.Field<string>(getClientDetailsSC.DataPropertyName.ProofNo1),
                        nominee2 = x.Field<string>(getClientDetailsSC.DataPropertyName.nominee2),
                        AlloctatedPer2 = x.Field<decimal?>(getClientDetailsSC.DataPropertyName.AlloctatedPer2),
                        nomineeaddress2 = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeaddress2),
                        nomineeproof2type = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeproof2type),
                        nomineeproof2typedesc = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeproof2typedesc),
                        ProofNo2 = x.Field<string>(getClientDetailsSC.DataPropertyName.ProofNo2),
                        nominee3 = x.Field<string>(getClientDetailsSC.DataPropertyName.nominee3),
                        AlloctatedPer3 = x.Field<decimal?>(getClientDetailsSC.DataPropertyName.AlloctatedPer3),
                        nomineeaddress3 = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeaddress3),
                        nomineeproof3type = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeproof3type),
                        nomineeproof3typedesc = x.Field<string>(getClientDetailsSC.DataPropertyName.nomineeproof3typedesc),
                        ProofNo3 = x.Field<string>(getClientDetailsSC.DataPropertyName.ProofNo3),
                        ckey = x.Field<string>(getClientDetailsSC.DataPropertyName.ckey),
                        uniquecode = x.Field<string>(getClientDetailsSC.DataPropertyName.uniquecode),
                        seqno = x.Field<decimal>(getClientDetailsSC.DataPropertyName.seqno),

                        BillBookType = x.Field<string>(getClientDetailsSC.DataPropertyName.BillBookType),
                        clientownbankacc = x.Field<string>(getClientDetailsSC.DataPropertyName.clientownbankacc),
                        cper_addr1 = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_addr1),
                        cper_addr2 = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_addr2),
                        cper_addr3 = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_addr3),
                        cper_pin = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_pin),
                        cper_city = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_city),
                        cper_state = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_state),
                        cper_country = x.Field<string>(getClientDetailsSC.DataPropertyName.cper_country),
                        dactivationdate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.dactivationdate),
                        ddeactivationdate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.ddeactivationdate),
                        dactpanverifydate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.dactpanverifydate),
                        dcontractdate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.dcontractdate),
                        dinformationupddate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.dinformationupddate),
                        DbankVerifyDate = x.Field<DateTime?>(getClientDetailsSC.DataPropertyName.DbankVerifyDate),
                        ccategory_desc = x.Field<string>(getClientDetailsSC.DataPropertyName.ccategory_desc),
                        cpartycategory_desc = x.Field<string>(getClientDetailsSC.DataPropertyName.cpartycategory_desc),
                        cOldAcCategory = x.Field<string>(getClientDetailsSC.DataPropertyName.cOldAcCategory),
                        cclientStatus = x.Field<string>(getClientDetailsSC.DataPropertyName.cclientStatus),
                        cCitizenship = x.Field<string>(getClientDetailsSC.DataPropertyName.cCitizenship),
                        cisininc = x.Field<string>(getClientDetailsSC.DataPropertyName.cisininc),
                        insmktmake = x.Field<string>(getClientDetailsSC.DataPropertyName.insmktmake),
                        cFirmBehaviour = x.Field<string>(getClientDetailsSC.DataPropertyName.cFirmBehaviour),
                        ccstatus = x.Field<string>(getClientDetailsSC.DataPropertyName.ccstatus),
                        ccif_fname = x.Field<string>(getClientDetailsSC.DataPropertyName.ccif_fname),
                        ccif_mname = x.Field<string>(getClientDetailsSC.DataPropertyName.ccif_mname),
                        ccif_lname = x.Field<string>(getClientDetailsSC.DataPropertyName.ccif_lname),
                        ccif_ftitle = x.Field<string>(getClientDetailsSC.DataPropertyName.ccif_ftitle),
                        ccif_mtitle = x.Field<string>(getClientDetailsSC.DataPropertyName.ccif_mtitle),
                        ccif_ltitle = x.Field<string>(getClientDetailsSC.DataPropertyName.ccif_ltitle),
                        cclientcode_masked = unmask_role ? x.Field<string>(getClientDetailsSC.DataPropertyName.cclientcode) : CommonFunction.GetmaskString(x.Field<string>(getClientDetailsSC.DataPropertyName.cclientcode), 3, 2),
                        cpan_masked = unmask_role ? x.Field<string>(getClientDetailsSC.DataPropertyName.cpan) : CommonFunction.GetmaskString(x.Field<string>(getClientDetailsSC.DataPropertyName.cpan), 2, 2),

                    }).ToList();
            }
            finally
            {

            }
            return lgetClientDetailsClass;
        }

        /// <summary>
        /// Short client list with code, name, PAN, country and NoOfDays. NoOfDays is read as
        /// non-nullable int, so a null there throws, and the table must contain that column.
        /// </summary>
        private List<getClientDetailsSC> ToClientDetails(DataTable vDataTable)
        {
            List<getClientDetailsSC> lgetClientDetailsClass = new List<getClientDetailsSC>();
            try
            {
                if (vDataTable != null)
                    lgetClientDetailsClass = vDataTable.Rows.Cast<DataRow>().Select(x => new getClientDetailsSC()
                    {
                        cclientcode = x.Field<string>(getClientDetailsSC.DataPropertyName.cclientcode),
                        clientfullname = x.Field<string>(getClientDetailsSC.DataPropertyName.clientfullname),
                        cpanno = x.Field<string>(getClientDetailsSC.DataPropertyName.cpanno),
                        ccountry = x.Field<string>(getClientDetailsSC.DataPropertyName.ccountry),
                        NoOfDays = x.Field<int>(getClientDetailsSC.DataPropertyName.NoOfDays)
                    }).ToList();
            }
            finally
            {

            }
            return lgetClientDetailsClass;
        }

        /// <summary>
        /// Team-leader code and name per row, followed by a blank entry.
        /// </summary>
        private List<getTeamLeaderSC> ToTeamLeaders(DataTable vDataTable)
        {
            List<getTeamLeaderSC> lgetTeamLeaderSC = new List<getTeamLeaderSC>();
            try
            {
                if (vDataTable != null)
                    lgetTeamLeaderSC = vDataTable.Rows.Cast<DataRow>().Select(x => new getTeamLeaderSC()
                    {
                        CTeamleadercode = x.Field<string>(getTeamLeaderSC.DataPropertyName.CTeamleadercode),
                        CTeamleadername = x.Field<string>(getTeamLeaderSC.DataPropertyName.CTeamleadername)
                    }).ToList();
                // Always appends the empty entry, so callers get at least one item even for a null
                // table.
                if (lgetTeamLeaderSC != null) lgetTeamLeaderSC.Add(new getTeamLeaderSC() { CTeamleadercode = "", CTeamleadername = "" });
            }
            finally { }
            return lgetTeamLeaderSC;
        }


    }
}
