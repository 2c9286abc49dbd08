<%@ Page Title="Survey" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="RunSurvey.aspx.cs" Inherits="dalsator.co.uk_2018_2.RunSurvey" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <% SurveyControl survey = new SurveyControl(); int s = Convert.ToInt32(Request.QueryString["Survey"]), p = Convert.ToInt32(Request.QueryString["Page"]); %>
    <%= survey.writeTitle(p, s) %>
    <p><%= survey.writeQuestion(1, p, s) %></p>
    <asp:RadioButton ID="Q1R1" runat="server" GroupName="Q1" Text="Poor" />
    <asp:RadioButton ID="Q1R2" runat="server" GroupName="Q1" Text="Satisfactory" />
    <asp:RadioButton ID="Q1R3" runat="server" GroupName="Q1" Text="Good" />
    <asp:RadioButton ID="Q1R4" runat="server" GroupName="Q1" Text="Excellent" />
    <p><%= survey.writeQuestion(2, p, s) %></p>
    <asp:RadioButton ID="Q2R1" runat="server" GroupName="Q2" Text="Poor" />
    <asp:RadioButton ID="Q2R2" runat="server" GroupName="Q2" Text="Satisfactory" />
    <asp:RadioButton ID="Q2R3" runat="server" GroupName="Q2" Text="Good" />
    <asp:RadioButton ID="Q2R4" runat="server" GroupName="Q2" Text="Excellent" />
    <p><%= survey.writeQuestion(3, p, s) %></p>
    <asp:RadioButton ID="Q3R1" runat="server" GroupName="Q3" Text="Poor" />
    <asp:RadioButton ID="Q3R2" runat="server" GroupName="Q3" Text="Satisfactory" />
    <asp:RadioButton ID="Q3R3" runat="server" GroupName="Q3" Text="Good" />
    <asp:RadioButton ID="Q3R4" runat="server" GroupName="Q3" Text="Excellent" />
    <p><asp:Label ID="errorLabel" runat="server" Visible="false" Text="Please answer every question." /></p>
    <asp:Button ID="btnNext" runat="server" Text="Next" OnClick="btnNext_Click" />
</asp:Content>
