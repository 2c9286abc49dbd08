<%@ Page Title="Invoice Purchase Orders" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="InvoicePurchaseOrders.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.InvoicePurchaseOrders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Invoice Purchase Orders</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="PO_ID" HeaderText="Purchase Order" />
            <asp:BoundField DataField="PO_Date" HeaderText="Date" DataFormatString="{0:d}" />
            <asp:BoundField DataField="Our_Contact" HeaderText="Contact" />
            <asp:BoundField DataField="Total" HeaderText="Total" DataFormatString="{0:N2}" />
            <asp:TemplateField HeaderText="Select">
                <ItemTemplate><asp:CheckBox ID="cbSelected" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div id="nextPage" runat="server">
        <asp:Button ID="btnNext" runat="server" Text="Next" OnClick="btnNext_Click" />
    </div>
</asp:Content>
