<%@ Page Title="Purchase Order" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="PurchaseOrderDetailsDirect.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.PurchaseOrderDetailsDirect" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Purchase Order</h2>
    <p>Date: <asp:Label ID="lblDate" runat="server"></asp:Label></p>
    <p>Deliver To: <asp:Label ID="lblDeliverTo" runat="server"></asp:Label></p>
    <p>Invoice To: <asp:Label ID="lblInvoiceTo" runat="server"></asp:Label></p>
    <p>Transport In: <asp:Label ID="lblTransportIn" runat="server"></asp:Label></p>
    <p>Transport Out: <asp:Label ID="lblTransportOut" runat="server"></asp:Label></p>
    <p>Contact: <asp:Label ID="lblContact" runat="server"></asp:Label></p>
    <p>Currency: <asp:Label ID="lblCurrency" runat="server"></asp:Label></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="PO_Line_ID">
        <Columns>
            <asp:BoundField DataField="PO_Line_ID" HeaderText="Line" />
            <asp:BoundField DataField="Item_No" HeaderText="Item No" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Qty" HeaderText="Qty" />
            <asp:BoundField DataField="Date_Required" HeaderText="Date Required" DataFormatString="{0:d}" />
            <asp:CheckBoxField DataField="C_of_A_Required" HeaderText="C of A Required" Visible="false" />
            <asp:CheckBoxField DataField="C_of_C_Required" HeaderText="C of C Required" Visible="false" />
            <asp:CheckBoxField DataField="COSHH_Data_Sheets_Required" HeaderText="COSHH Data Sheets Required" Visible="false" />
            <asp:CheckBoxField DataField="Testing_Required" HeaderText="Testing Required" Visible="false" />
            <asp:TemplateField HeaderText="Unit Price">
                <ItemTemplate><asp:TextBox ID="txtPrice" runat="server" ReadOnly="true" Text='<%# Eval("Unit_Price") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Total">
                <ItemTemplate><asp:TextBox ID="txtTotal" runat="server" ReadOnly="true" Text='<%# Eval("Total") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>Notes: <asp:Label ID="lblNotes" runat="server"></asp:Label></p>
    <asp:Label ID="lblError" runat="server" Visible="false"></asp:Label>
    <h3><asp:Label ID="lblAckTitle" runat="server"></asp:Label></h3>
    <div id="okDiv" runat="server">
        <asp:Button ID="submit" runat="server" Text="Acknowledge and Accept" OnClick="submit_Click" />
    </div>
    <div id="noDiv" runat="server">
        <asp:Button ID="cancel" runat="server" Text="Return with Changes" OnClick="submit_Click2" />
    </div>
</asp:Content>
