<%@ Page Title="Purchase Enquiry" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="PurchaseEnquiryReturnDetails.aspx.cs" Inherits="dalsator.co.uk_2018_2.suppliers.PurchaseEnquiryReturnDetails" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Purchase Enquiry</h2>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="PE_Line_ID">
        <Columns>
            <asp:BoundField DataField="PE_Line_ID" HeaderText="Line" />
            <asp:BoundField DataField="Item_No" HeaderText="Item No" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:CheckBoxField DataField="C_of_A_Required" HeaderText="C of A Required" />
            <asp:CheckBoxField DataField="C_of_C_Required" HeaderText="C of C Required" />
            <asp:CheckBoxField DataField="C_of_C_MP_Required" HeaderText="C of C MP Required" />
            <asp:CheckBoxField DataField="Testing_Required" HeaderText="Testing Required" />
            <asp:BoundField DataField="Qty" HeaderText="Qty" />
            <asp:TemplateField HeaderText="Set/Batch Cost">
                <ItemTemplate><asp:TextBox ID="txtSet_Batch_Cost" runat="server" Text='<%# Eval("Set_Batch_Cost") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Unit Price">
                <ItemTemplate><asp:TextBox ID="txtPrice" runat="server" Text='<%# Eval("Unit_Price") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Carriage">
                <ItemTemplate><asp:TextBox ID="txtCarriage" runat="server" Text='<%# Eval("Carriage") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Other">
                <ItemTemplate><asp:TextBox ID="txtOther" runat="server" Text='<%# Eval("Other") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Finished">
                <ItemTemplate><asp:CheckBox ID="cbFinished" runat="server" Checked='<%# Eval("Finished") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Declined To Quote">
                <ItemTemplate><asp:CheckBox ID="cbDTQ" runat="server" Checked='<%# Eval("DTQ") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Notes">
                <ItemTemplate><asp:TextBox ID="txtNotes" runat="server" Text='<%# Eval("Notes") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Lead Time (Days)">
                <ItemTemplate><asp:TextBox ID="txtLeadTimeDays" runat="server" Text='<%# Eval("Lead_Time_Days") %>'></asp:TextBox></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Copy Down">
                <ItemTemplate><asp:Button ID="btnClick" runat="server" Text="Copy Down" OnClick="btnClick_Click" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Action" />
        </Columns>
    </asp:GridView>
    <asp:Label ID="lblError" runat="server" Visible="false"></asp:Label>
    <asp:Button ID="Button3" runat="server" Text="Save" OnClick="submit_Click" />
    <asp:Button ID="submit" runat="server" Text="Submit All" OnClick="submit_Click" />
</asp:Content>
