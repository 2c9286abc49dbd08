<%@ Page Title="Submission Done" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SubmissionDone.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.SubmissionDone" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Submission Done</h2>
</asp:Content>
