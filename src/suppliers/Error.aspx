<%@ Page Title="Error" Language="C#" MasterPageFile="~/Site1.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Error</h2>
</asp:Content>
