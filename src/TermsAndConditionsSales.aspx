<%@ Page Title="Terms and Conditions of Sale" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="TermsAndConditionsSales.aspx.cs" Inherits="dalsator.co.uk_2018_2.TermsAndConditionsSales" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Terms and Conditions of Sale</h1>
</asp:Content>
