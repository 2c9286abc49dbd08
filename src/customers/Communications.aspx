<%@ Page Title="Communications" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Communications.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.Communications" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Communications</h2>
</asp:Content>
