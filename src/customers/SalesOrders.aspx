<%@ Page Title="Sales Orders" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SalesOrders.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.SalesOrders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Sales Orders</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="SO_ID" HeaderText="Sales Order" />
            <asp:BoundField DataField="Order_Date" HeaderText="Date" DataFormatString="{0:d}" />
            <asp:BoundField DataField="Customer_PO" HeaderText="Your PO" />
            <asp:BoundField DataField="Total" HeaderText="Total" DataFormatString="{0:0.00}" />
            <asp:HyperLinkField DataNavigateUrlFields="link" Text="Download" HeaderText="Document" />
        </Columns>
    </asp:GridView>
</asp:Content>
