<%@ Page Title="Customer Concessions" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="CustomerConcessions.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.CustomerConcessions" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Customer Concessions</h2>
</asp:Content>
