<%@ Page Title="Survey" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="StartSurvey.aspx.cs" Inherits="dalsator.co.uk_2018_2.StartSurvey" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <%= new SurveyControl().writeSurvay(Convert.ToInt32(Request.QueryString["Survey"]), Convert.ToInt32(Request.QueryString["Page"])) %>
    <asp:Button ID="btnNext" runat="server" Text="Next" OnClick="btnNext_Click" />
</asp:Content>
