<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LogOff.aspx.cs" Inherits="dalsator.co.uk_2018_2.LogOff" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Log Off</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
