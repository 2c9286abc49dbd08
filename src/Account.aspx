<%@ Page Title="Log In" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Account.aspx.cs" Inherits="dalsator.co.uk_2018_2.Account" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Log In</h2>
    <asp:Label ID="logonError" runat="server" Text="User not found or wrong credentials given!" Visible="false"></asp:Label>
    <p>
        <asp:RadioButton ID="rbCustomer" runat="server" GroupName="usertype" Text="Customer" Checked="true" />
        <asp:RadioButton ID="rbSupplier" runat="server" GroupName="usertype" Text="Supplier" />
    </p>
    <p>
        User name: <asp:TextBox ID="username" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="username" ErrorMessage="Please enter your user name."></asp:RequiredFieldValidator>
    </p>
    <p>
        Password: <asp:TextBox ID="password" runat="server" TextMode="Password"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="password" ErrorMessage="Please enter your password."></asp:RequiredFieldValidator>
    </p>
    <asp:Button ID="btnLogin" runat="server" Text="Log In" OnClick="btnLogin_Click" />
</asp:Content>
