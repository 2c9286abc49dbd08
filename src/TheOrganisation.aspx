<%@ Page Title="The Organisation" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="TheOrganisation.aspx.cs" Inherits="dalsator.co.uk_2018_2.TheOrganisation" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>The Organisation</h1>
</asp:Content>
