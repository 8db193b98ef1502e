<%@ Control Language="C#" Inherits="lormero.Paginas.padraoMenu" AutoEventWireup="true" %>
<table width="100%">
    <tr>
        <td><asp:Image ID="imgLogo" runat="server" ImageUrl="~/images/blank.gif" AlternateText="lormero" /></td>
        <td align="right">
            <asp:HyperLink ID="Hyperlink2" runat="server" NavigateUrl="../Home.aspx" Text="Início" /> |
            <asp:HyperLink ID="Hyperlink1" runat="server" NavigateUrl="../Default.aspx?FecharSessao=S" Text="Sair" />
        </td>
    </tr>
</table>
<asp:Menu ID="mnuGeral" runat="server" Orientation="Horizontal" StaticDisplayLevels="1" RenderingMode="Table">
    <DynamicMenuStyle BackColor="White" BorderColor="Gray" BorderStyle="Solid" BorderWidth="1px" />
</asp:Menu>
