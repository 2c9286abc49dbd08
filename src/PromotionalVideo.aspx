<%@ Page Title="Promotional Video" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="PromotionalVideo.aspx.cs" Inherits="dalsator.co.uk_2018_2.PromotionalVideo" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Promotional Video</h1>
</asp:Content>
