<%@ Page Title="Contact" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Contact.aspx.cs" Inherits="dalsator.co.uk_2018_2.Contact" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Contact</h1>
    <p>Name: <asp:TextBox ID="name" runat="server" /></p>
    <p>Email: <asp:TextBox ID="emailad" runat="server" /></p>
    <p>Telephone: <asp:TextBox ID="tel" runat="server" /></p>
    <p>Message: <asp:TextBox ID="message" runat="server" TextMode="MultiLine" /></p>
    <div id="recap2" runat="server">
        <script src='<asp:Literal runat="server" Text="<%$ AppSettings:ReCaptchaScript %>" />' async defer></script>
        <div class="g-recaptcha" data-sitekey="YOUR_RECAPTCHA_SITE_KEY"></div>
    </div>
    <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
</asp:Content>
