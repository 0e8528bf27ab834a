/*
 * Defines a SOAP client for six update calls on the ZWS_HR_EMPLOYEE binding, plus the request and
 * response classes it serializes. Each public method hands its one request object to
 * SoapHttpClientProtocol.Invoke under its own method name. It then casts element 0 of the result
 * to that method's response type. Every instance takes its Url from a static field that is filled
 * once from appSettings.
 */
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace timetrackService.TalrirelSAP
{
    // Client proxy of SAP HR's ZWS_HR_EMPLOYEE SOAP service (document/literal, as a web reference makes it); its address is the setting SapWsUrl.
    [WebServiceBinding(Name = "ZWS_HR_EMPLOYEE", Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZWS_HR_EMPLOYEE : SoapHttpClientProtocol
    {
        /// <summary>
        /// Target namespace of every body element. The XmlType of each request and response class,
        /// and the XmlElement on each parameter and return value, all point here.
        /// </summary>
        public const string Ns = "urn:sap-com:document:sap:rfc:functions";
        /// <summary>
        /// SOAPAction prefix. Each method appends its request name, so the bank call sends
        /// urn:sap-com:document:sap:rfc:functions:ZWS_HR_EMPLOYEE:ZhrFmUpdateBankDataRequest.
        /// </summary>
        const string Action = Ns + ":ZWS_HR_EMPLOYEE:";

        // Read before the base class loads System.Web's configuration, which under Mono hides the program's appSettings.
        static readonly string SapWsUrl;

        /// <summary>
        /// Runs once per process, before the first instance or static member is used, so every
        /// instance shares one address.
        /// </summary>
        static ZWS_HR_EMPLOYEE()
        {
            // The AppSettings indexer gives null when the key is absent, and Url is then null on
            // every instance.
            SapWsUrl = ConfigurationManager.AppSettings["SapWsUrl"];
        }

        public ZWS_HR_EMPLOYEE()
        {
            // Only the address is set. Credentials and timeout keep the base class defaults until
            // the caller changes them on the instance.
            Url = SapWsUrl;
        }

        /// <summary>
        /// In bare literal style the argument itself becomes the body element
        /// ZhrFmUpdateAddressData in Ns, and the reply's ZhrFmUpdateAddressDataResponse element is
        /// deserialized as the return value. The name given to Invoke has to match this method's
        /// name, because the base class finds the method's SOAP attributes by it.
        /// </summary>
        [SoapDocumentMethod(Action + "ZhrFmUpdateAddressDataRequest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ZhrFmUpdateAddressDataResponse", Namespace = Ns)]
        public ZhrFmUpdateAddressDataResponse ZhrFmUpdateAddressData([XmlElement(Namespace = Ns)] ZhrFmUpdateAddressData ZhrFmUpdateAddressData)
            => (ZhrFmUpdateAddressDataResponse)Invoke("ZhrFmUpdateAddressData", new object[] { ZhrFmUpdateAddressData })[0];

        /// <summary>
        /// Same pattern as the address call. This reply wraps a Return with upper-case element
        /// names rather than an AddressReturn.
        /// </summary>
        [SoapDocumentMethod(Action + "ZhrFmUpdateBankDataRequest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ZhrFmUpdateBankDataResponse", Namespace = Ns)]
        public ZhrFmUpdateBankDataResponse ZhrFmUpdateBankData([XmlElement(Namespace = Ns)] ZhrFmUpdateBankData ZhrFmUpdateBankData)
            => (ZhrFmUpdateBankDataResponse)Invoke("ZhrFmUpdateBankData", new object[] { ZhrFmUpdateBankData })[0];

        [SoapDocumentMethod(Action + "ZhrFmUpdateFiscalDataRequest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ZhrFmUpdateFiscalDataResponse", Namespace = Ns)]
        public ZhrFmUpdateFiscalDataResponse ZhrFmUpdateFiscalData([XmlElement(Namespace = Ns)] ZhrFmUpdateFiscalData ZhrFmUpdateFiscalData)
            => (ZhrFmUpdateFiscalDataResponse)Invoke("ZhrFmUpdateFiscalData", new object[] { ZhrFmUpdateFiscalData })[0];

        /// <summary>
        /// Same pattern. This is the only request with a non-string field, and whether that field
        /// is sent depends on PChildNrSpecified.
        /// </summary>
        [SoapDocumentMethod(Action + "ZhrFmUpdatePersonalDataRequest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ZhrFmUpdatePersonalDataResponse", Namespace = Ns)]
        public ZhrFmUpdatePersonalDataResponse ZhrFmUpdatePersonalData([XmlElement(Namespace = Ns)] ZhrFmUpdatePersonalData ZhrFmUpdatePersonalData)
            => (ZhrFmUpdatePersonalDataResponse)Invoke("ZhrFmUpdatePersonalData", new object[] { ZhrFmUpdatePersonalData })[0];

        [SoapDocumentMethod(Action + "ZhrFmUpdateCommDataRequest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ZhrFmUpdateCommDataResponse", Namespace = Ns)]
        public ZhrFmUpdateCommDataResponse ZhrFmUpdateCommData([XmlElement(Namespace = Ns)] ZhrFmUpdateCommData ZhrFmUpdateCommData)
            => (ZhrFmUpdateCommDataResponse)Invoke("ZhrFmUpdateCommData", new object[] { ZhrFmUpdateCommData })[0];

        [SoapDocumentMethod(Action + "ZhrFmUpdateDocumentRequest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ZhrFmUpdateDocumentResponse", Namespace = Ns)]
        public ZhrFmUpdateDocumentResponse ZhrFmUpdateDocument([XmlElement(Namespace = Ns)] ZhrFmUpdateDocument ZhrFmUpdateDocument)
            => (ZhrFmUpdateDocumentResponse)Invoke("ZhrFmUpdateDocument", new object[] { ZhrFmUpdateDocument })[0];
    }

    /// <summary>
    /// Message block of the address reply. One XmlElement attribute on a multi-field declaration
    /// applies to each field, so all six are read as unqualified elements named exactly Id,
    /// Message, MessageV1 and so on.
    /// </summary>
    public class AddressReturn { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string Id, Message, MessageV1, MessageV2, MessageV3, MessageV4; }
    /// <summary>
    /// Message block of the other five replies. It has the same fields as AddressReturn but matches
    /// upper-case element names, so the two classes are not interchangeable.
    /// </summary>
    public class Return { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string ID, MESSAGE, MESSAGE_V1, MESSAGE_V2, MESSAGE_V3, MESSAGE_V4; }
    /// <summary>
    /// Anonymous type in Ns, so the element name comes from the method parameter, not from this
    /// class. All fields are strings, and any left null are omitted from the request.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateAddressData { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string PPernr, PBegda, PEndda, PName2, PStras, PLocat, PPstlz, PLand1, PTelnr, PCom01, PNum01, PCom02, PNum02, PCom03, PNum03; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateAddressDataResponse { [XmlElement(Form = XmlSchemaForm.Unqualified)] public AddressReturn ObjReturn; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateBankData { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string PBankl, PBankn, PBanks, PBegda, PBkont, PBnksa, PEmftx, PEndda, PIban, PPernr, PWaers, PZlsch, PZweck; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateBankDataResponse { [XmlElement(Form = XmlSchemaForm.Unqualified)] public Return ObjReturn; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateFiscalData { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string PBegda, PCodrf, PEndda, PFname, PHspse, PIncat, PMstat, PNdeph, PNrdep, PPernr, PResid, PWspse; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateFiscalDataResponse { [XmlElement(Form = XmlSchemaForm.Unqualified)] public Return ObjReturn; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdatePersonalData
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public string PBegda, PEndda, PMaritalStatus, PPernr;
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public decimal PChildNr;
        /// <summary>
        /// XmlSerializer's NameSpecified convention applies here. The flag defaults to false, so a
        /// caller who sets PChildNr without setting this to true sends no child count at all.
        /// </summary>
        [XmlIgnore] public bool PChildNrSpecified;
    }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdatePersonalDataResponse { [XmlElement(Form = XmlSchemaForm.Unqualified)] public Return ObjReturn; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateCommData { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string PBegda, PEndda, PPernr, PUsrid, PUsridLong, PUsrty; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateCommDataResponse { [XmlElement(Form = XmlSchemaForm.Unqualified)] public Return ObjReturn; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateDocument { [XmlElement(Form = XmlSchemaForm.Unqualified)] public string PAuth1, PBegda, PEndda, PExpid, PFpdat, PIcnum, PIctyp, PIscot, PPernr; }
    [XmlType(AnonymousType = true, Namespace = ZWS_HR_EMPLOYEE.Ns)]
    public class ZhrFmUpdateDocumentResponse { [XmlElement(Form = XmlSchemaForm.Unqualified)] public Return ObjReturn; }
}
