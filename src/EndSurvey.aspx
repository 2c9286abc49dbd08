<%@ Page Title="Survey" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="EndSurvey.aspx.cs" Inherits="dalsator.co.uk_2018_2.EndSurvey" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>Comments:</p>
    <asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" />
    <asp:Button ID="btnNext" runat="server" Text="Finish" OnClick="btnNext_Click" />
</asp:Content>
