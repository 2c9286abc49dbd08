<%@ Page Title="Our Philosophy" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="OurPhilosophy.aspx.cs" Inherits="dalsator.co.uk_2018_2.OurPhilosophy" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Our Philosophy</h1>
</asp:Content>
