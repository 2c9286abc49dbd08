<%@ Page Title="Questions and Answers" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="QuestionsAndAnswers.aspx.cs" Inherits="dalsator.co.uk_2018_2.QuestionsAndAnswers" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Questions and Answers</h1>
</asp:Content>
