<%@ Page Title="Purchase Enquiries" Language="C#" MasterPageFile="~/Site1.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Purchase Enquiries</h2>
</asp:Content>
