<%@ Page Title="Machines and Capabilities" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="MachinesAndCapabilities.aspx.cs" Inherits="dalsator.co.uk_2018_2.MachinesAndCapabilities" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Machines and Capabilities</h1>
</asp:Content>
