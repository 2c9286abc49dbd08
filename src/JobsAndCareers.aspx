<%@ Page Title="Jobs and Careers" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="JobsAndCareers.aspx.cs" Inherits="dalsator.co.uk_2018_2.JobsAndCareers" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Jobs and Careers</h1>
    <% getJobPosts(); %>
</asp:Content>
