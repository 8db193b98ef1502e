<%@ Page Language="C#" Inherits="padraoEfetivaMudanca" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Efetivação de Mudança</title>
    <script type="text/javascript" src="Include/FuncoesValidacoes.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Efetivação de Mudança</h3>
        <input type="hidden" id="hdnValue" runat="server" />
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="Origem:" /></td>
                <td><asp:RadioButtonList ID="rbtlOrigem" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Text="Desenvolvimento" />
                        <asp:ListItem Value="2" Text="Teste" />
                        <asp:ListItem Value="3" Text="Produção" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label2" runat="server" Text="Destino:" /></td>
                <td><asp:RadioButtonList ID="rbtlDestino" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Text="Desenvolvimento" />
                        <asp:ListItem Value="2" Text="Teste" />
                        <asp:ListItem Value="3" Text="Produção" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label3" runat="server" Text="Solicitação:" /></td>
                <td><lormero:BaseTextBox ID="txtCodigoSolicitacao" runat="server" />
                    <asp:Button ID="BtnSeleciona" runat="server" Text="Seleciona" OnClick="BtnSeleciona_Click" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label4" runat="server" Text="Arquivos:" /></td>
                <td><lormero:DualListBox ID="dlbEfitivacao" runat="server" Width="600px" Height="120px"
                        DataLeftBoxText="ds_arquivo" DataLeftBoxValue="ds_arquivo" DataRightBoxText="ds_arquivo" DataRightBoxValue="ds_arquivo" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:ImageButton ID="btnProcessar" runat="server" ImageUrl="~/images/btn_processar.gif" AlternateText="Processar" OnClick="btnProcessar_Click" /></td>
            </tr>
            <tr>
                <td>Copiados:</td>
                <td><lormero:EditBox ID="txtlistaArquivo" runat="server" Format="Texto" Width="600px" ReadOnly="true" /></td>
            </tr>
            <tr><td colspan="2"><asp:Label ID="litEdita" runat="server" ForeColor="Red" /></td></tr>
        </table>
    </form>
</body>
</html>
