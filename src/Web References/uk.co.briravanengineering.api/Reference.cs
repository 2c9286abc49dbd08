// Web reference to the DATAHUB service (Service1). Its address is the setting
// dalsator_co_uk_2018_2_uk_co_melnolor_api_Service1 in Web.config.
namespace dalsator.co.uk_2018_2.uk.co.briravanengineering.api {
    using System;
    using System.Data;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name="BasicHttpsBinding_IService1", Namespace="http://tempuri.org/")]
    public partial class BasicHttpsBinding_IService1 : SoapHttpClientProtocol {

        /// <summary>
        /// Each new proxy starts at the endpoint address stored in application settings; setting
        /// Url afterwards redirects only that instance.
        /// </summary>
        public BasicHttpsBinding_IService1() {
            this.Url = global::dalsator.co.uk_2018_2.Properties.Settings.Default.dalsator_co_uk_2018_2_uk_co_melnolor_api_Service1;
        }

        [SoapDocumentMethod]
        public string loginSessionID(string username, string password) {
            // Invoke finds this method's SOAP metadata through the name string, so the string must
            // equal the C# method name. It serializes the array against the parameters by position
            // and returns the reply's parts, where element 0 is the operation's result. A SOAP
            // fault is thrown as a SoapException rather than returned.
            return (string)this.Invoke("loginSessionID", new object[] { username, password })[0];
        }

        [SoapDocumentMethod]
        public bool checkSessionState(string sid) {
            // Only the session string is sent, and the bool is whatever the service answers;
            // nothing is cached on this side.
            return (bool)this.Invoke("checkSessionState", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public bool changePassword(string username, string password, string newPassword) {
            // The current and the new password travel in the same request body, as plain string
            // elements.
            return (bool)this.Invoke("changePassword", new object[] { username, password, newPassword })[0];
        }

        [SoapDocumentMethod]
        public string getCompanyName(string sid) {
            return (string)this.Invoke("getCompanyName", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public string getCompanyNameNoSID(int CID) {
            // Takes a numeric company id where getCompanyName takes a session string, so this
            // request carries no session at all.
            return (string)this.Invoke("getCompanyNameNoSID", new object[] { CID })[0];
        }

        [SoapDocumentMethod]
        public DataTable getCustomerQuotes(string sid) {
            // XmlSerializer reads the DataTable back together with the schema the service sends,
            // so the reply defines the columns, not this proxy.
            return (DataTable)this.Invoke("getCustomerQuotes", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public DataTable getCustomerSalesOrders(string sid) {
            return (DataTable)this.Invoke("getCustomerSalesOrders", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public DataTable getCustomerInvoices(string sid) {
            return (DataTable)this.Invoke("getCustomerInvoices", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public DataTable getCustomerProductionOrders(string sid) {
            return (DataTable)this.Invoke("getCustomerProductionOrders", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public byte[] getQuoteAsPDFByteArray(int ID, string sid) {
            // The byte[] result travels as base64 text in the SOAP body and is decoded back to the
            // raw bytes; the record ID and the session string both go with the request.
            return (byte[])this.Invoke("getQuoteAsPDFByteArray", new object[] { ID, sid })[0];
        }

        [SoapDocumentMethod]
        public byte[] getSalesOrderAsPDFByteArray(int ID, string sid) {
            return (byte[])this.Invoke("getSalesOrderAsPDFByteArray", new object[] { ID, sid })[0];
        }

        [SoapDocumentMethod]
        public byte[] getSalesInvoiceAsPDFByteArray(int ID, string sid) {
            return (byte[])this.Invoke("getSalesInvoiceAsPDFByteArray", new object[] { ID, sid })[0];
        }

        [SoapDocumentMethod]
        public byte[] getCustomerConcessionAsPDFByteArray(int ID) {
            // Of the document calls here, this is the only one that sends just the record ID, with
            // neither a session string nor a company id.
            return (byte[])this.Invoke("getCustomerConcessionAsPDFByteArray", new object[] { ID })[0];
        }

        [SoapDocumentMethod]
        public byte[] getPurchaseOrderAsPDFByteArray(int ID, string sid) {
            return (byte[])this.Invoke("getPurchaseOrderAsPDFByteArray", new object[] { ID, sid })[0];
        }

        [SoapDocumentMethod]
        public byte[] getPurchaseEnquiryAsPDFByteArray(int ID, string sid) {
            return (byte[])this.Invoke("getPurchaseEnquiryAsPDFByteArray", new object[] { ID, sid })[0];
        }

        [SoapDocumentMethod]
        public DataTable getSupplierPurchaseOrders(string sid) {
            return (DataTable)this.Invoke("getSupplierPurchaseOrders", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public PurchaseHeader getPurchaseOrderHeaderNoSID(int CID, int POID) {
            // XmlSerializer maps the reply onto PurchaseHeader, below, by element name.
            return (PurchaseHeader)this.Invoke("getPurchaseOrderHeaderNoSID", new object[] { CID, POID })[0];
        }

        [SoapDocumentMethod]
        public DataTable getPurchaseOrderLineItemsNoSID(int CID, int POID) {
            return (DataTable)this.Invoke("getPurchaseOrderLineItemsNoSID", new object[] { CID, POID })[0];
        }

        [SoapDocumentMethod]
        public bool savePurchaseOrderLineItemNoSID(int POLIID, bool acknowledged, string notes) {
            // The line is identified by its id alone; no company id or session string is part of
            // this request.
            return (bool)this.Invoke("savePurchaseOrderLineItemNoSID", new object[] { POLIID, acknowledged, notes })[0];
        }

        [SoapDocumentMethod]
        public bool savePurchaseOrderHeaderNoSID(int CID, int POID) {
            return (bool)this.Invoke("savePurchaseOrderHeaderNoSID", new object[] { CID, POID })[0];
        }

        [SoapDocumentMethod]
        public string getPurchaseOrderInternalContactEmail(int POID) {
            return (string)this.Invoke("getPurchaseOrderInternalContactEmail", new object[] { POID })[0];
        }

        [SoapDocumentMethod]
        public DataTable getSupplierInvoicePurchaseOrders(string sid) {
            return (DataTable)this.Invoke("getSupplierInvoicePurchaseOrders", new object[] { sid })[0];
        }

        [SoapDocumentMethod]
        public DataTable getSupplierInvoicePurchaseOrderDetails(string sid, int[] POIDs) {
            // XmlSerializer writes each id in POIDs as its own element of the request array.
            return (DataTable)this.Invoke("getSupplierInvoicePurchaseOrderDetails", new object[] { sid, POIDs })[0];
        }

        [SoapDocumentMethod]
        public DataTable getPurchaseEnquiryLineItems(string sid, int PEID) {
            return (DataTable)this.Invoke("getPurchaseEnquiryLineItems", new object[] { sid, PEID })[0];
        }

        [SoapDocumentMethod]
        public DataTable getPurchaseEnquiryLineItemsNoSID(int CID, int PEID) {
            return (DataTable)this.Invoke("getPurchaseEnquiryLineItemsNoSID", new object[] { CID, PEID })[0];
        }

        [SoapDocumentMethod]
        public bool savePurchaseEnquiryLineItem(string sid, int PEID, int lineID, double qty, double setBatchCost, double unitPrice, double carriage, double other, bool DTQ, bool finished, string notes, int leadTimeDays) {
            // Twelve values go over in this exact order. A change to the signature needs the same
            // change to this array, because Invoke pairs the values with the parameters by
            // position.
            return (bool)this.Invoke("savePurchaseEnquiryLineItem", new object[] { sid, PEID, lineID, qty, setBatchCost, unitPrice, carriage, other, DTQ, finished, notes, leadTimeDays })[0];
        }

        [SoapDocumentMethod]
        public bool savePurchaseEnquiryLineItemNoSID(int CID, int PEID, int lineID, double qty, double setBatchCost, double unitPrice, double carriage, double other, bool DTQ, bool finished, string notes, int leadTimeDays) {
            // Same payload as savePurchaseEnquiryLineItem, with the company id CID where that
            // method sends the session string.
            return (bool)this.Invoke("savePurchaseEnquiryLineItemNoSID", new object[] { CID, PEID, lineID, qty, setBatchCost, unitPrice, carriage, other, DTQ, finished, notes, leadTimeDays })[0];
        }

        [SoapDocumentMethod]
        public string getPurchaseEnquiryInternalContactEmail(int PEID) {
            return (string)this.Invoke("getPurchaseEnquiryInternalContactEmail", new object[] { PEID })[0];
        }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class PurchaseHeader {
        /// <summary>
        /// XmlSerializer sets these public read/write properties from same-named elements in the
        /// reply. An element that is absent leaves the default: DateTime.MinValue, null or false.
        /// </summary>
        public DateTime PO_Date { get; set; }
        public string Deliver_To { get; set; }
        public string Invoice_To { get; set; }
        public string External_Notes { get; set; }
        public string Transport_In { get; set; }
        public string Transport_Out { get; set; }
        public string Our_Contact { get; set; }
        public string Currency { get; set; }
        public bool Acknowledged { get; set; }
    }
}
