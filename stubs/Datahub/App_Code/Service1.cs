// Stand-in for the company's DATAHUB web service: the operations the site calls, on data kept in SQLite (DATAHUB_DB, seeded from seed.sql).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Services;
using Mono.Data.Sqlite;

public class PurchaseHeader
{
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

[WebService(Namespace = "http://tempuri.org/")]
public class Service1 : WebService
{
    static readonly object Gate = new object();

    // ---- data access: one connection per call, all calls one at a time
    static T Db<T>(Func<SqliteConnection, T> work)
    {
        lock (Gate)
        {
            string file = Environment.GetEnvironmentVariable("DATAHUB_DB");
            bool fresh = !File.Exists(file);
            if (fresh) Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var cn = new SqliteConnection("Data Source=" + file + ";Version=3"))
            {
                cn.Open();
                if (fresh)
                {
                    try { Cmd(cn, File.ReadAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "seed.sql"))).ExecuteNonQuery(); }
                    catch { cn.Close(); File.Delete(file); throw; }
                }
                return work(cn);
            }
        }
    }

    static SqliteCommand Cmd(SqliteConnection cn, string sql, params object[] args)
    {
        var cmd = new SqliteCommand(sql, cn);
        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
        return cmd;
    }

    static object Scalar(string sql, params object[] args) { return Db(cn => Cmd(cn, sql, args).ExecuteScalar()); }

    static bool Update(string sql, params object[] args) { return Db(cn => Cmd(cn, sql, args).ExecuteNonQuery()) > 0; }

    // columns: "Name type, ..." in the query's order (types int, double, bool, string, DateTime); null: as the query gives them
    static DataTable Table(string name, string columns, string sql, params object[] args)
    {
        var dt = new DataTable(name);
        if (columns != null)
            foreach (string c in columns.Split(','))
            {
                string[] p = c.Trim().Split(' ');
                dt.Columns.Add(p[0], Type.GetType(p[1] == "int" ? "System.Int32" : p[1] == "double" ? "System.Double" : p[1] == "bool" ? "System.Boolean" : "System." + (p[1] == "string" ? "String" : p[1])));
            }
        return Db(cn =>
        {
            using (var r = Cmd(cn, sql, args).ExecuteReader())
            {
                if (columns == null)
                    for (int i = 0; i < r.FieldCount; i++) dt.Columns.Add(r.GetName(i));
                while (r.Read())
                {
                    var row = dt.NewRow();
                    for (int i = 0; i < dt.Columns.Count; i++)
                        row[i] = r.IsDBNull(i) ? DBNull.Value : Convert.ChangeType(r.GetValue(i), dt.Columns[i].DataType, CultureInfo.InvariantCulture);
                    dt.Rows.Add(row);
                }
            }
            return dt;
        });
    }

    // company of a live session, or -1
    static int Company(string sid)
    {
        object c = Scalar("SELECT Company_ID FROM Sessions WHERE Session_ID = @p0 AND Expires > datetime('now')", sid ?? "");
        return c == null ? -1 : Convert.ToInt32(c);
    }

    // ---- sessions and users
    [WebMethod]
    public string loginSessionID(string username, string password)
    {
        object c = Scalar("SELECT Company_ID FROM Users WHERE Username = @p0 AND Password = @p1", username ?? "", password ?? "");
        if (c == null) return "";
        string sid = Guid.NewGuid().ToString();
        Update("INSERT INTO Sessions VALUES (@p0, @p1, @p2, datetime('now', '+1 day'))", sid, username, c);
        return sid;
    }

    [WebMethod]
    public bool checkSessionState(string sid) { return Company(sid) >= 0; }

    [WebMethod]
    public bool changePassword(string username, string password, string newPassword)
    {
        return Update("UPDATE Users SET Password = @p2 WHERE Username = @p0 AND Password = @p1", username ?? "", password ?? "", newPassword ?? "");
    }

    [WebMethod]
    public string getCompanyName(string sid) { return getCompanyNameNoSID(Company(sid)); }

    [WebMethod]
    public string getCompanyNameNoSID(int CID) { return (string)Scalar("SELECT Name FROM Companies WHERE Company_ID = @p0", CID) ?? ""; }

    // ---- customer lists
    [WebMethod]
    public DataTable getCustomerQuotes(string sid)
    {
        return Table("Quotes", "Quote_ID int, Quote_Date DateTime, Description string, Finished bool",
            "SELECT Quote_ID, Quote_Date, Description, Finished FROM Quotes WHERE Company_ID = @p0 ORDER BY Quote_ID", Company(sid));
    }

    [WebMethod]
    public DataTable getCustomerSalesOrders(string sid)
    {
        return Table("SalesOrders", "SO_ID int, Order_Date DateTime, Customer_PO string, Total double",
            "SELECT SO_ID, Order_Date, Customer_PO, Total FROM SalesOrders WHERE Company_ID = @p0 ORDER BY SO_ID", Company(sid));
    }

    [WebMethod]
    public DataTable getCustomerInvoices(string sid)
    {
        return Table("SalesInvoices", "SI_ID int, Invoice_Date DateTime, Customer_PO string, Total double",
            "SELECT SI_ID, Invoice_Date, Customer_PO, Total FROM SalesInvoices WHERE Company_ID = @p0 ORDER BY SI_ID", Company(sid));
    }

    [WebMethod]
    public DataTable getCustomerProductionOrders(string sid)
    {
        return Table("ProductionOrders", "PRO_ID int, Part_No string, Description string, Qty int, Due_Date DateTime, Status string",
            "SELECT PRO_ID, Part_No, Description, Qty, Due_Date, Status FROM ProductionOrders WHERE Company_ID = @p0 ORDER BY PRO_ID", Company(sid));
    }

    // ---- documents: a one-page PDF of the record's fields (and its lines), only for a record of the given company (-2: any)
    static byte[] Document(string title, string table, string key, int id, int cid, string lineSql)
    {
        DataTable head = Table(table, null, "SELECT * FROM " + table + " WHERE " + key + " = @p0 AND (Company_ID = @p1 OR @p1 = -2)", id, cid);
        if (head.Rows.Count == 0) return new byte[0];
        var text = new List<string> { title + " " + id, "" };
        foreach (DataColumn c in head.Columns)
            if (c.ColumnName != "Company_ID") text.Add(c.ColumnName.Replace('_', ' ') + ": " + head.Rows[0][c]);
        if (lineSql != null)
        {
            DataTable lines = Table("Lines", null, lineSql, id);
            text.Add("");
            var names = new List<string>();
            foreach (DataColumn c in lines.Columns) names.Add(c.ColumnName.Replace('_', ' '));
            text.Add(string.Join(" | ", names.ToArray()));
            foreach (DataRow r in lines.Rows) text.Add(string.Join(" | ", Array.ConvertAll(r.ItemArray, v => v.ToString())));
        }
        return Pdf(text);
    }

    static byte[] Pdf(List<string> text)
    {
        var content = new StringBuilder("BT /F1 10 Tf 40 800 Td 14 TL");
        foreach (string t in text) content.Append(" (" + t.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '");
        content.Append(" ET");
        string[] objects = {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream" };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
        foreach (int o in offsets) pdf.Append(o.ToString("D10") + " 00000 n \n");
        pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
        return Encoding.GetEncoding(28591).GetBytes(pdf.ToString());
    }

    [WebMethod]
    public byte[] getQuoteAsPDFByteArray(int ID, string sid) { return Document("Quote", "Quotes", "Quote_ID", ID, Company(sid), null); }

    [WebMethod]
    public byte[] getSalesOrderAsPDFByteArray(int ID, string sid) { return Document("Sales Order", "SalesOrders", "SO_ID", ID, Company(sid), null); }

    [WebMethod]
    public byte[] getSalesInvoiceAsPDFByteArray(int ID, string sid) { return Document("Sales Invoice", "SalesInvoices", "SI_ID", ID, Company(sid), null); }

    [WebMethod]
    public byte[] getCustomerConcessionAsPDFByteArray(int ID) { return Document("Concession", "Concessions", "CC_ID", ID, -2, null); }

    [WebMethod]
    public byte[] getPurchaseOrderAsPDFByteArray(int ID, string sid)
    {
        return Document("Purchase Order", "PurchaseOrders", "PO_ID", ID, Company(sid),
            "SELECT Item_No, Description, Qty, Date_Required, Unit_Price, Total FROM PurchaseOrderLines WHERE PO_ID = @p0 ORDER BY PO_Line_ID");
    }

    [WebMethod]
    public byte[] getPurchaseEnquiryAsPDFByteArray(int ID, string sid)
    {
        return Document("Purchase Enquiry", "PurchaseEnquiries", "PE_ID", ID, Company(sid),
            "SELECT Item_No, Description, Qty FROM PurchaseEnquiryLines WHERE PE_ID = @p0 ORDER BY PE_Line_ID, Qty");
    }

    // ---- purchase orders
    const string OrderList = "SELECT PO_ID, PO_Date, Our_Contact, (SELECT IFNULL(SUM(Total), 0) FROM PurchaseOrderLines l WHERE l.PO_ID = o.PO_ID) FROM PurchaseOrders o WHERE Company_ID = @p0";

    [WebMethod]
    public DataTable getSupplierPurchaseOrders(string sid)
    {
        return Table("PurchaseOrders", "PO_ID int, PO_Date DateTime, Our_Contact string, Total double", OrderList + " ORDER BY PO_ID", Company(sid));
    }

    [WebMethod]
    public PurchaseHeader getPurchaseOrderHeaderNoSID(int CID, int POID)
    {
        DataTable dt = Table("PurchaseHeader", "PO_Date DateTime, Deliver_To string, External_Notes string, Transport_In string, Transport_Out string, Our_Contact string, Currency string, Acknowledged bool, Invoice_To string",
            "SELECT PO_Date, Deliver_To, External_Notes, Transport_In, Transport_Out, Our_Contact, Currency, Acknowledged, Invoice_To FROM PurchaseOrders WHERE Company_ID = @p0 AND PO_ID = @p1", CID, POID);
        if (dt.Rows.Count == 0)
            return new PurchaseHeader { Deliver_To = "", Invoice_To = "", External_Notes = "", Transport_In = "", Transport_Out = "", Our_Contact = "", Currency = "" };
        DataRow r = dt.Rows[0];
        return new PurchaseHeader { PO_Date = (DateTime)r[0], Deliver_To = (string)r[1], External_Notes = (string)r[2], Transport_In = (string)r[3],
            Transport_Out = (string)r[4], Our_Contact = (string)r[5], Currency = (string)r[6], Acknowledged = (bool)r[7], Invoice_To = (string)r[8] };
    }

    [WebMethod]
    public DataTable getPurchaseOrderLineItemsNoSID(int CID, int POID)
    {
        return Table("PurchaseOrderLines", "PO_Line_ID int, Item_No string, Description string, Qty double, Date_Required DateTime, Unit_Price double, Total double, C_of_A_Required bool, C_of_C_Required bool, COSHH_Data_Sheets_Required bool, Testing_Required bool, Can_Supply bool, Acknowledged bool, Notes string",
            "SELECT PO_Line_ID, Item_No, Description, Qty, Date_Required, Unit_Price, Total, C_of_A_Required, C_of_C_Required, COSHH_Data_Sheets_Required, Testing_Required, Can_Supply, Acknowledged, Notes FROM PurchaseOrderLines " +
            "WHERE PO_ID = @p1 AND PO_ID IN (SELECT PO_ID FROM PurchaseOrders WHERE Company_ID = @p0) ORDER BY PO_Line_ID", CID, POID);
    }

    [WebMethod]
    public bool savePurchaseOrderLineItemNoSID(int POLIID, bool acknowledged, string notes)
    {
        return Update("UPDATE PurchaseOrderLines SET Acknowledged = @p1, Notes = @p2 WHERE PO_Line_ID = @p0", POLIID, acknowledged ? 1 : 0, notes ?? "");
    }

    [WebMethod]
    public bool savePurchaseOrderHeaderNoSID(int CID, int POID)
    {
        return Update("UPDATE PurchaseOrders SET Acknowledged = 1 WHERE Company_ID = @p0 AND PO_ID = @p1", CID, POID);
    }

    [WebMethod]
    public string getPurchaseOrderInternalContactEmail(int POID)
    {
        return (string)Scalar("SELECT Buyer_Email FROM PurchaseOrders WHERE PO_ID = @p0", POID) ?? "";
    }

    [WebMethod]
    public DataTable getSupplierInvoicePurchaseOrders(string sid)
    {
        return Table("InvoicePurchaseOrders", "PO_ID int, PO_Date DateTime, Our_Contact string, Total double", OrderList + " AND To_Invoice = 1 ORDER BY PO_ID", Company(sid));
    }

    [WebMethod]
    public DataTable getSupplierInvoicePurchaseOrderDetails(string sid, int[] POIDs)
    {
        var args = new List<object> { Company(sid) };
        var marks = new List<string>();
        foreach (int id in POIDs ?? new int[0]) { marks.Add("@p" + args.Count); args.Add(id); }
        return Table("InvoicePurchaseOrderLines", "PO_Line_ID int, PO_ID int, Item_No string, Description string, Qty double, Unit_Price double, Total double",
            "SELECT PO_Line_ID, PO_ID, Item_No, Description, Qty, Unit_Price, Total FROM PurchaseOrderLines WHERE PO_ID IN (" + (marks.Count > 0 ? string.Join(",", marks.ToArray()) : "NULL") + ") " +
            "AND PO_ID IN (SELECT PO_ID FROM PurchaseOrders WHERE Company_ID = @p0) ORDER BY PO_ID, PO_Line_ID", args.ToArray());
    }

    // ---- purchase enquiries
    [WebMethod]
    public DataTable getPurchaseEnquiryLineItems(string sid, int PEID) { return getPurchaseEnquiryLineItemsNoSID(Company(sid), PEID); }

    [WebMethod]
    public DataTable getPurchaseEnquiryLineItemsNoSID(int CID, int PEID)
    {
        return Table("PurchaseEnquiryLines", "PE_Line_ID int, Item_No string, Description string, C_of_A_Required bool, C_of_C_Required bool, C_of_C_MP_Required bool, Testing_Required bool, Qty double, Set_Batch_Cost double, Unit_Price double, Carriage double, Other double, Finished bool, DTQ bool, Notes string, Lead_Time_Days int",
            "SELECT PE_Line_ID, Item_No, Description, C_of_A_Required, C_of_C_Required, C_of_C_MP_Required, Testing_Required, Qty, Set_Batch_Cost, Unit_Price, Carriage, Other, Finished, DTQ, Notes, Lead_Time_Days FROM PurchaseEnquiryLines " +
            "WHERE PE_ID = @p1 AND PE_ID IN (SELECT PE_ID FROM PurchaseEnquiries WHERE Company_ID = @p0) ORDER BY PE_Line_ID, Qty", CID, PEID);
    }

    [WebMethod]
    public bool savePurchaseEnquiryLineItem(string sid, int PEID, int lineID, double qty, double setBatchCost, double unitPrice, double carriage, double other, bool DTQ, bool finished, string notes, int leadTimeDays)
    {
        return savePurchaseEnquiryLineItemNoSID(Company(sid), PEID, lineID, qty, setBatchCost, unitPrice, carriage, other, DTQ, finished, notes, leadTimeDays);
    }

    [WebMethod]
    public bool savePurchaseEnquiryLineItemNoSID(int CID, int PEID, int lineID, double qty, double setBatchCost, double unitPrice, double carriage, double other, bool DTQ, bool finished, string notes, int leadTimeDays)
    {
        return Update("UPDATE PurchaseEnquiryLines SET Set_Batch_Cost = @p4, Unit_Price = @p5, Carriage = @p6, Other = @p7, DTQ = @p8, Finished = @p9, Notes = @p10, Lead_Time_Days = @p11 " +
            "WHERE PE_ID = @p1 AND PE_Line_ID = @p2 AND Qty = @p3 AND PE_ID IN (SELECT PE_ID FROM PurchaseEnquiries WHERE Company_ID = @p0)",
            CID, PEID, lineID, qty, setBatchCost, unitPrice, carriage, other, DTQ ? 1 : 0, finished ? 1 : 0, notes ?? "", leadTimeDays);
    }

    [WebMethod]
    public string getPurchaseEnquiryInternalContactEmail(int PEID)
    {
        return (string)Scalar("SELECT Buyer_Email FROM PurchaseEnquiries WHERE PE_ID = @p0", PEID) ?? "";
    }
}
