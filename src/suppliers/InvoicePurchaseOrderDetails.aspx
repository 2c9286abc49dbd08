<%@ Page Title="Invoice Purchase Order Details" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="InvoicePurchaseOrderDetails.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.InvoicePurchaseOrderDetails" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Invoice Purchase Order Details</h2>
    <asp:Label ID="lblError" runat="server" Visible="false"></asp:Label>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="PO_Line_ID" OnDataBound="GridView1_DataBound" OnRowDataBound="GridView1_RowDataBound">
        <Columns>
            <asp:BoundField DataField="PO_Line_ID" HeaderText="Line" />
            <asp:BoundField DataField="PO_ID" HeaderText="Purchase Order" />
            <asp:BoundField DataField="Item_No" HeaderText="Item No" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Qty" HeaderText="Qty" />
            <asp:TemplateField HeaderText="Unit Price">
                <ItemTemplate><asp:TextBox ID="txtPrice" runat="server" ReadOnly="true" Text='<%# Eval("Unit_Price") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Total">
                <ItemTemplate><asp:TextBox ID="txtTotal" runat="server" ReadOnly="true" Text='<%# Eval("Total") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Select">
                <ItemTemplate><asp:CheckBox ID="cbSelected" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnNotSure" runat="server" Text="Not Sure" OnClick="btnNotSure_Click" />
    <asp:Button ID="btnNext" runat="server" Text="Next" OnClick="btnNext_Click" />
</asp:Content>
