<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DocumentDownload.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.DocumentDownload" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Document Download</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
