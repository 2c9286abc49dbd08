<%@ Page Title="Customer Portal" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="CustomerPortal.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.CustomerPortal" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Customer Portal</h2>
    <asp:Label ID="lblName" runat="server" Visible="false"></asp:Label>
    <ul>
        <li><a href="/customers/Quotes.aspx">Quotes</a></li>
        <li><a href="/customers/SalesOrders.aspx">Sales Orders</a></li>
        <li><a href="/customers/SalesInvoices.aspx">Sales Invoices</a></li>
        <li><a href="/customers/ProductionOrders.aspx">Production Orders</a></li>
        <li><a href="/customers/Communications.aspx">Communications</a></li>
        <li><a href="/customers/CustomerConcessions.aspx">Customer Concessions</a></li>
        <li><a href="/ChangePassword.aspx">Change Password</a></li>
        <li><a href="/LogOff.aspx">Log Off</a></li>
    </ul>
</asp:Content>
