<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SkinSettings.ascx.cs" Inherits="SkinControl.SkinSettings" %>
<h3><asp:Label ID="lblLogos" runat="server" /></h3>
<asp:HiddenField ID="resetUrl" runat="server" />
<div>
    <asp:Label ID="lblSkinLogo" runat="server" AssociatedControlID="fileLogo" />
    <asp:Label ID="lblSkinLogoHelp" runat="server" />
    <span id="spanLogo" runat="server">
        <asp:Image ID="logoPreviewThumb" runat="server" />
        <asp:Image ID="logoPreview" runat="server" />
    </span>
    <asp:FileUpload ID="fileLogo" runat="server" />
</div>
<div>
    <asp:Label ID="lblSkinLogoMobile" runat="server" AssociatedControlID="fileMobile" />
    <asp:Label ID="lblSkinLogoMobileHelp" runat="server" />
    <span id="span1" runat="server">
        <asp:Image ID="mobilePreview" runat="server" />
    </span>
    <asp:FileUpload ID="fileMobile" runat="server" />
</div>
<asp:Button ID="btnRemove" runat="server" OnClick="btnRemove_Click" />
<table>
    <tr>
        <th><asp:Label ID="lblHeader" runat="server" /></th>
        <th><asp:Label ID="lblColorScheme" runat="server" /></th>
    </tr>
    <tr>
        <td>
            <asp:Label ID="lblHeaderBackgroundColor" runat="server" AssociatedControlID="headerBackgroundColor" />
            <asp:Label ID="lblHeaderBackgroundColorHelp" runat="server" />
            <asp:TextBox ID="headerBackgroundColor" runat="server" />
        </td>
        <td>
            <asp:Label ID="lblPrimaryColor" runat="server" AssociatedControlID="primaryColor" />
            <asp:Label ID="lblPrimaryColorHelp" runat="server" />
            <asp:TextBox ID="primaryColor" runat="server" />
        </td>
    </tr>
    <tr>
        <td>
            <asp:Label ID="lblHeaderFontColor" runat="server" AssociatedControlID="headerFontColor" />
            <asp:Label ID="lblHeaderFontColorHelp" runat="server" />
            <asp:TextBox ID="headerFontColor" runat="server" />
        </td>
        <td>
            <asp:Label ID="lblSecondaryColor" runat="server" AssociatedControlID="secondaryColor" />
            <asp:Label ID="lblSecondaryColorHelp" runat="server" />
            <asp:TextBox ID="secondaryColor" runat="server" />
        </td>
    </tr>
    <tr>
        <td>
            <asp:Label ID="lblHeaderLinkColor" runat="server" AssociatedControlID="headerLinkColor" />
            <asp:Label ID="lblHeaderLinkColorHelp" runat="server" />
            <asp:TextBox ID="headerLinkColor" runat="server" />
        </td>
        <td>
            <asp:Label ID="lblTextLinkColor" runat="server" AssociatedControlID="textLinkColor" />
            <asp:Label ID="lblTextLinkColorHelp" runat="server" />
            <asp:TextBox ID="textLinkColor" runat="server" />
        </td>
    </tr>
    <tr>
        <td>
            <asp:Label ID="lblHeaderFontHoverColor" runat="server" AssociatedControlID="headerFontHoverColor" />
            <asp:Label ID="lblHeaderFontHoverColorHelp" runat="server" />
            <asp:TextBox ID="headerFontHoverColor" runat="server" />
        </td>
        <td>
            <asp:Label ID="lblRequiredFieldBackground" runat="server" AssociatedControlID="RequiredFieldBackground" />
            <asp:Label ID="lblRequiredFieldBackgroundHelp" runat="server" />
            <asp:TextBox ID="RequiredFieldBackground" runat="server" />
        </td>
    </tr>
</table>
<asp:Panel ID="pnlMobileColorScheme" runat="server">
    <h3><asp:Label ID="lblMobileColorScheme" runat="server" /></h3>
    <asp:Label ID="lblAppBackgroundColor" runat="server" AssociatedControlID="appBackgroundColor" />
    <asp:Label ID="lblAppBackgroundColorHelp" runat="server" />
    <asp:TextBox ID="appBackgroundColor" runat="server" />
</asp:Panel>
<asp:Panel ID="pnlProjectIconColors" runat="server">
    <asp:Label ID="lblCircleColors" runat="server" AssociatedControlID="circleColor1" />
    <asp:Label ID="lblCircleColorsHelp" runat="server" />
    <asp:TextBox ID="circleColor1" runat="server" />
    <asp:TextBox ID="circleColor2" runat="server" />
    <asp:TextBox ID="circleColor3" runat="server" />
    <asp:TextBox ID="circleColor4" runat="server" />
</asp:Panel>
<p><asp:Label ID="lblExampleLink" runat="server" /></p>
