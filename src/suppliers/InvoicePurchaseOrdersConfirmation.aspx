<%@ Page Title="Invoice Purchase Orders Confirmation" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="InvoicePurchaseOrdersConfirmation.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.InvoicePurchaseOrdersConfirmation" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Invoice Purchase Orders Confirmation</h2>
</asp:Content>
