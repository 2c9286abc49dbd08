<%@ Page Title="Production Orders" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="ProductionOrders.aspx.cs" Inherits="dalsator.co.uk_2018_2.customers.ProductionOrders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Production Orders</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="PRO_ID" HeaderText="Production Order" />
            <asp:BoundField DataField="Part_No" HeaderText="Part No" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Qty" HeaderText="Qty" />
            <asp:BoundField DataField="Due_Date" HeaderText="Due Date" DataFormatString="{0:d}" />
            <asp:BoundField DataField="Status" HeaderText="Status" />
        </Columns>
    </asp:GridView>
</asp:Content>
