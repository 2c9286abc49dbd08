<%@ Page Title="Inspection Facilities" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="InspectionFacilities.aspx.cs" Inherits="dalsator.co.uk_2018_2.InspectionFacilities" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Inspection Facilities</h1>
</asp:Content>
