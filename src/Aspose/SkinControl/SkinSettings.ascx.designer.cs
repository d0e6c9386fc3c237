namespace SkinControl
{
    public partial class SkinSettings
    {
        protected global::System.Web.UI.WebControls.Label lblLogos;
        protected global::System.Web.UI.WebControls.HiddenField resetUrl;
        protected global::System.Web.UI.WebControls.Label lblSkinLogo;
        protected global::System.Web.UI.WebControls.Label lblSkinLogoHelp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanLogo;
        protected global::System.Web.UI.WebControls.Image logoPreviewThumb;
        protected global::System.Web.UI.WebControls.Image logoPreview;
        protected global::System.Web.UI.WebControls.FileUpload fileLogo;
        protected global::System.Web.UI.WebControls.Label lblSkinLogoMobile;
        protected global::System.Web.UI.WebControls.Label lblSkinLogoMobileHelp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl span1;
        protected global::System.Web.UI.WebControls.Image mobilePreview;
        protected global::System.Web.UI.WebControls.FileUpload fileMobile;
        protected global::System.Web.UI.WebControls.Button btnRemove;
        protected global::System.Web.UI.WebControls.Label lblHeader;
        protected global::System.Web.UI.WebControls.Label lblColorScheme;
        protected global::System.Web.UI.WebControls.Label lblHeaderBackgroundColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderBackgroundColorHelp;
        protected global::System.Web.UI.WebControls.TextBox headerBackgroundColor;
        protected global::System.Web.UI.WebControls.Label lblPrimaryColor;
        protected global::System.Web.UI.WebControls.Label lblPrimaryColorHelp;
        protected global::System.Web.UI.WebControls.TextBox primaryColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderFontColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderFontColorHelp;
        protected global::System.Web.UI.WebControls.TextBox headerFontColor;
        protected global::System.Web.UI.WebControls.Label lblSecondaryColor;
        protected global::System.Web.UI.WebControls.Label lblSecondaryColorHelp;
        protected global::System.Web.UI.WebControls.TextBox secondaryColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderLinkColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderLinkColorHelp;
        protected global::System.Web.UI.WebControls.TextBox headerLinkColor;
        protected global::System.Web.UI.WebControls.Label lblTextLinkColor;
        protected global::System.Web.UI.WebControls.Label lblTextLinkColorHelp;
        protected global::System.Web.UI.WebControls.TextBox textLinkColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderFontHoverColor;
        protected global::System.Web.UI.WebControls.Label lblHeaderFontHoverColorHelp;
        protected global::System.Web.UI.WebControls.TextBox headerFontHoverColor;
        protected global::System.Web.UI.WebControls.Label lblRequiredFieldBackground;
        protected global::System.Web.UI.WebControls.Label lblRequiredFieldBackgroundHelp;
        protected global::System.Web.UI.WebControls.TextBox RequiredFieldBackground;
        protected global::System.Web.UI.WebControls.Panel pnlMobileColorScheme;
        protected global::System.Web.UI.WebControls.Label lblMobileColorScheme;
        protected global::System.Web.UI.WebControls.Label lblAppBackgroundColor;
        protected global::System.Web.UI.WebControls.Label lblAppBackgroundColorHelp;
        protected global::System.Web.UI.WebControls.TextBox appBackgroundColor;
        protected global::System.Web.UI.WebControls.Panel pnlProjectIconColors;
        protected global::System.Web.UI.WebControls.Label lblCircleColors;
        protected global::System.Web.UI.WebControls.Label lblCircleColorsHelp;
        protected global::System.Web.UI.WebControls.TextBox circleColor1;
        protected global::System.Web.UI.WebControls.TextBox circleColor2;
        protected global::System.Web.UI.WebControls.TextBox circleColor3;
        protected global::System.Web.UI.WebControls.TextBox circleColor4;
        protected global::System.Web.UI.WebControls.Label lblExampleLink;
    }
}
