<%@ Page Title="Terms and Conditions of Purchase" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="TermsAndConditionsPurchase.aspx.cs" Inherits="dalsator.co.uk_2018_2.TermsAndConditionsPurchase" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Terms and Conditions of Purchase</h1>
</asp:Content>
