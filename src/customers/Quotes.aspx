<%@ Page Title="Quotes" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Quotes.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.Quotes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Quotes</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="Quote_ID" HeaderText="Quote" />
            <asp:BoundField DataField="Quote_Date" HeaderText="Date" DataFormatString="{0:d}" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Status" HeaderText="Status" />
            <asp:HyperLinkField DataNavigateUrlFields="link" Text="Download" HeaderText="Document" />
        </Columns>
    </asp:GridView>
</asp:Content>
