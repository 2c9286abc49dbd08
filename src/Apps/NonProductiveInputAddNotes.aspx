<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NonProductiveInputAddNotes.aspx.cs" Inherits="dalsator.co.uk_2018_2.Apps.NonProductiveInputAddNotes" %>
<!DOCTYPE html>
<html>
<head>
    <title>Work Centres</title>
</head>
<body>
    <form id="form1" runat="server">
        <% writeButtons(); %>
    </form>
</body>
</html>
