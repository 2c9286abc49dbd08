<%@ Page Title="Purchase Orders" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="PurchaseOrders.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.PurchaseOrders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Purchase Orders</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="PO_ID" HeaderText="Purchase Order" />
            <asp:BoundField DataField="PO_Date" HeaderText="Date" DataFormatString="{0:d}" />
            <asp:BoundField DataField="Our_Contact" HeaderText="Contact" />
            <asp:BoundField DataField="Total" HeaderText="Total" DataFormatString="{0:N2}" />
            <asp:HyperLinkField DataNavigateUrlFields="link" Text="Download" HeaderText="Document" />
        </Columns>
    </asp:GridView>
</asp:Content>
