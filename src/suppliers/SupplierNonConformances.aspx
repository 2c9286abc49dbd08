<%@ Page Title="Supplier Non-Conformances" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SupplierNonConformances.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.SupplierNonConformances" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Supplier Non-Conformances</h2>
</asp:Content>
