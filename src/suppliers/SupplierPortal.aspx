<%@ Page Title="Supplier Portal" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SupplierPortal.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.SupplierPortal" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Supplier Portal</h2>
    <asp:Label ID="lblName" runat="server" Visible="false"></asp:Label>
    <ul>
        <li><a href="/suppliers/PurchaseOrders.aspx">Purchase Orders</a></li>
        <li><a href="/suppliers/InvoicePurchaseOrders.aspx">Invoice Purchase Orders</a></li>
        <li><a href="/suppliers/SupplierNonConformances.aspx">Supplier Non-Conformances</a></li>
        <li><a href="/ChangePassword.aspx">Change Password</a></li>
        <li><a href="/LogOff.aspx">Log Off</a></li>
    </ul>
</asp:Content>
