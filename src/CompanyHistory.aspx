<%@ Page Title="Company History" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="CompanyHistory.aspx.cs" Inherits="dalsator.co.uk_2018_2.CompanyHistory" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Company History</h1>
</asp:Content>
