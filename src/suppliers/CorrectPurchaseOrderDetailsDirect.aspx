<%@ Page Title="Return Purchase Order with Changes" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="CorrectPurchaseOrderDetailsDirect.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.CorrectPurchaseOrderDetailsDirect" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Return Purchase Order with Changes</h2>
    <p>Date: <asp:Label ID="lblDate" runat="server"></asp:Label></p>
    <p>Deliver To: <asp:Label ID="lblDeliverTo" runat="server"></asp:Label></p>
    <p>Invoice To: <asp:Label ID="lblInvoiceTo" runat="server"></asp:Label></p>
    <p>Transport In: <asp:Label ID="lblTransportIn" runat="server"></asp:Label></p>
    <p>Transport Out: <asp:Label ID="lblTransportOut" runat="server"></asp:Label></p>
    <p>Contact: <asp:Label ID="lblContact" runat="server"></asp:Label></p>
    <p>Currency: <asp:Label ID="lblCurrency" runat="server"></asp:Label></p>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="PO_Line_ID">
        <Columns>
            <asp:BoundField DataField="PO_Line_ID" HeaderText="Line" />
            <asp:BoundField DataField="Item_No" HeaderText="Item No" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Qty" HeaderText="Qty" />
            <asp:CheckBoxField DataField="C_of_A_Required" HeaderText="C of A Required" Visible="false" />
            <asp:CheckBoxField DataField="C_of_C_Required" HeaderText="C of C Required" Visible="false" />
            <asp:CheckBoxField DataField="COSHH_Data_Sheets_Required" HeaderText="COSHH Data Sheets Required" Visible="false" />
            <asp:CheckBoxField DataField="Testing_Required" HeaderText="Testing Required" Visible="false" />
            <asp:TemplateField HeaderText="Can Supply">
                <ItemTemplate><asp:CheckBox ID="cbCanSupply" runat="server" Checked='<%# Convert.ToBoolean(Eval("Can_Supply")) %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Date Required">
                <ItemTemplate><asp:TextBox ID="txtDateRequired" runat="server" Text='<%# Eval("Date_Required", "{0:d}") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Unit Price">
                <ItemTemplate><asp:TextBox ID="Unit_Price" runat="server" ReadOnly="true" Text='<%# Eval("Unit_Price") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="New Unit Price">
                <ItemTemplate><asp:TextBox ID="txtPrice" runat="server" Text='<%# Eval("Unit_Price") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Total">
                <ItemTemplate><asp:TextBox ID="txtTotal" runat="server" ReadOnly="true" Text='<%# Eval("Total") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Reasons and Notes">
                <ItemTemplate><asp:TextBox ID="txtNotes" runat="server"></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Label ID="lblError" runat="server" Visible="false"></asp:Label>
    <asp:Button ID="submit" runat="server" Text="Return with Changes" OnClick="submit_Click" />
</asp:Content>
