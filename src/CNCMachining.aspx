<%@ Page Title="CNC Machining" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="CNCMachining.aspx.cs" Inherits="dalsator.co.uk_2018_2.CNCMachining" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>CNC Machining</h1>
</asp:Content>
