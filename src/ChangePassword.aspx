<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="dalsator.co.uk_2018_2.ChangePassword" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Change Password</h2>
    <asp:Label ID="logonError" runat="server" Visible="false"></asp:Label>
    <p>
        User name: <asp:TextBox ID="username" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="username" ErrorMessage="Please enter your user name."></asp:RequiredFieldValidator>
    </p>
    <p>
        Old password: <asp:TextBox ID="password" runat="server" TextMode="Password"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="password" ErrorMessage="Please enter your old password."></asp:RequiredFieldValidator>
    </p>
    <p>
        New password: <asp:TextBox ID="newPassword" runat="server" TextMode="Password"></asp:TextBox>
    </p>
    <asp:Button ID="btnLogin" runat="server" Text="Change Password" OnClick="btnLogin_Click" />
</asp:Content>
