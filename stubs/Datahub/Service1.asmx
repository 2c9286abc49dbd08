<%-- Stand-in for the company's DATAHUB web service: the service's address; its code is App_Code/Service1.cs. --%>
<%@ WebService Language="C#" Class="Service1" %>
