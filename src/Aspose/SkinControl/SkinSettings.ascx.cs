/*
 * An ASP.NET user control for editing a skin's desktop and mobile logos and its hex colour codes.
 * Page_Load chooses the Skin to show: the tenant skin from SkinController when BusinessUnitGuid is
 * set, otherwise the Skin the host assigned, or a new empty one. It then sets localised labels and
 * accessibility attributes, and on the first request copies the skin's values into the textboxes
 * and logo previews. The host calls Save, which reloads the skin, validates through ValidateForm
 * (setting ErrorId, which ErrorIdToMessage turns into text), copies in uploads, shrinks them with
 * ResizeImages and copies the colours. btnRemove_Click clears both logos, persists the change and
 * redirects with Removed=1; the ViewState key "projectgroupId" carries the project group between
 * requests for it.
 */
using Intelledox.Common;
using Intelledox.Controller;
using Intelledox.Model;
using Intelledox.ViewModel.Core.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SkinControl
{
    public partial class SkinSettings : UserControl
    {
        /// <summary>
        /// Error codes that ValidateForm stores in ErrorId; ErrorIdToMessage maps them back to
        /// localised messages.
        /// </summary>
        const string ErrorInvalidImage = "1";
        const string ErrorInvalidColor = "2";
        /// <summary>
        /// Placeholder image as a data URI, shown in a preview when the skin has no bytes for that
        /// logo.
        /// </summary>
        const string NO_IMAGE = "data:image/jpeg;base64,/9j/4AAQSkZJRgABAQEAYABgAAD/4QBmRXhpZgAASUkqAAgAAAAEABoBBQABAAAAPgAAABsBBQABAAAARgAAACgBAwABAAAAAgAAADEBAgAQAAAATgAAAAAAAABgAAAAAQAAAGAAAAABAAAAUGFpbnQuTkVUIHYzLjMwAP/bAEMAAgEBAQEBAgEBAQICAgICBAMCAgICBQQEAwQGBQYGBgUGBgYHCQgGBwkHBgYICwgJCgoKCgoGCAsMCwoMCQoKCv/bAEMBAgICAgICBQMDBQoHBgcKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCgoKCv/AABEIAB4AHAMBIgACEQEDEQH/xAAfAAABBQEBAQEBAQAAAAAAAAAAAQIDBAUGBwgJCgv/xAC1EAACAQMDAgQDBQUEBAAAAX0BAgMABBEFEiExQQYTUWEHInEUMoGRoQgjQrHBFVLR8CQzYnKCCQoWFxgZGiUmJygpKjQ1Njc4OTpDREVGR0hJSlNUVVZXWFlaY2RlZmdoaWpzdHV2d3h5eoOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4eLj5OXm5+jp6vHy8/T19vf4+fr/xAAfAQADAQEBAQEBAQEBAAAAAAAAAQIDBAUGBwgJCgv/xAC1EQACAQIEBAMEBwUEBAABAncAAQIDEQQFITEGEkFRB2FxEyIygQgUQpGhscEJIzNS8BVictEKFiQ04SXxFxgZGiYnKCkqNTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqCg4SFhoeIiYqSk5SVlpeYmZqio6Slpqeoqaqys7S1tre4ubrCw8TFxsfIycrS09TV1tfY2dri4+Tl5ufo6ery8/T19vf4+fr/2gAMAwEAAhEDEQA/AP288b/tS/AT4ceNfEPw58a/EOCx1zwr8P38b65pr2c7yQ6Akk0T3qBIyJlV7eRWSPdIp2ZUebHu7DR/FfhbxDfX+l6B4l0++udKuBBqdvZ3iSyWcpGRHKqkmNsc7WwcV4Z+1p+wHof7VE/jDWJfiXeeG9Y8R+DNO0DSNZ0/Tkln0hYG1dLlxvcLPHc22sT28kLAAKocNvCNH0f7O37Kj/AXxZfa63ji31G0GknS9GtbXQhZypam/ur0vezCV/t9zvuT++KxgEzME3TyEgHsFFFFAHzd8f8A4FftC+NP2mZfFvw11nWNE8ParomhWGs6voWtw2lxJHZ2fjGRovmPmBReX+jk7Rk78g4STb55e+Bf+Cndnq+g2lhc6vcR2/ivSb+5v5tes5ozbvbaFJqkU6LeW5SP7SutLENt2gWVo0t4VW2mT7UooA/ODwlcf8FJ/i6dZt/hn4y8deVpWjaPaeJ7nUZrUyT+KRaasb6ewje6slt7Nbp7GRrWSRXj/cI9qI1lta/RqyS6is4Y76dZZliUTSqu0O2OSB2ye1S0UAf/2Q==";

        /// <summary>
        /// Where btnRemove_Click redirects after clearing logos; when null, the current request URL
        /// is used.
        /// </summary>
        public string RedirectUrl { get; set; }
        /// <summary>
        /// Written into the hidden resetUrl field only when the skin has no business unit, with a
        /// scheme prefix and a cache-bypass query added.
        /// </summary>
        public string ResetUrl { get; set; }
        /// <summary>
        /// When non-empty, Page_Load, Save and btnRemove_Click each reload the tenant skin from
        /// SkinController, and Save and remove write it back; when empty, the host supplies Skin
        /// and persists it itself.
        /// </summary>
        public Guid BusinessUnitGuid { get; set; }
        public bool HasMobileLicenses { get; set; }
        /// <summary>
        /// Set by ValidateForm to ErrorInvalidImage or ErrorInvalidColor on the first failed check;
        /// left unchanged when validation passes.
        /// </summary>
        public string ErrorId { get; set; }
        /// <summary>
        /// Skin being edited; replaced by the tenant skin whenever BusinessUnitGuid is set, so a
        /// host-assigned value only counts when it is empty.
        /// </summary>
        public Skin Skin { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The tenant skin takes precedence over any Skin the host assigned before load.
            if (BusinessUnitGuid != Guid.Empty)
            {
                Skin = SkinController.GetTenantSkin(BusinessUnitGuid, false, true);
            }
            else if (Skin == null)
            {
                Skin = new Skin();
                // Project icon colours are hidden when the host supplied no skin.
                pnlProjectIconColors.Visible = false;
            }

            if (Skin.ProjectGroupGuid != Guid.Empty)
            {
                // Remembered in ViewState so btnRemove_Click can reload the project group's skin
                // when Skin lacks a project group guid.
                ViewState["projectgroupId"] = Skin.ProjectGroupGuid;
                pnlProjectIconColors.Visible = false;
            }

            pnlMobileColorScheme.Visible = HasMobileLicenses;

            // Must run before the first-request branch: it resets btnRemove to hidden, and that
            // branch shows it again only when a logo exists.
            ConfigureFormElements();

            if (!Page.IsPostBack)
            {
                // Only on the first request; on postback the textboxes already hold the posted
                // values, so ReloadColorPicker only pads blanks.
                InitialiseColorPicker();

                if (Skin.Logo == null || Skin.Logo.Length == 0)
                {
                    logoPreview.ImageUrl = NO_IMAGE;
                    logoPreviewThumb.ImageUrl = NO_IMAGE;
                }
                else
                {
                    // The stored bytes are embedded as base64 with an image/png type, and the full
                    // preview and the thumbnail share the same source.
                    logoPreview.ImageUrl = "data:image/png;base64," + Convert.ToBase64String(Skin.Logo);
                    logoPreviewThumb.ImageUrl = "data:image/png;base64," + Convert.ToBase64String(Skin.Logo);
                    btnRemove.Visible = true;
                }

                if (Skin.LogoMobile == null || Skin.LogoMobile.Length == 0)
                {
                    mobilePreview.ImageUrl = NO_IMAGE;
                }
                else
                {
                    mobilePreview.ImageUrl = "data:image/png;base64," + Convert.ToBase64String(Skin.LogoMobile);
                    // Either logo being present shows the remove button, because removing always
                    // clears both.
                    btnRemove.Visible = true;
                }
            }
            else
            {
                ReloadColorPicker();
            }
        }

        /// <summary>
        /// Replaces empty posted values with a single space, matching InitialiseColorPicker.
        /// IsColorCodeValid trims, so " " passes validation, and Save then stores " " in the plain
        /// colour properties, while circle colours are filtered as whitespace.
        /// </summary>
        private void ReloadColorPicker()
        {
            headerBackgroundColor.Text = string.IsNullOrEmpty(headerBackgroundColor.Text) ? " " : headerBackgroundColor.Text;
            headerFontColor.Text = string.IsNullOrEmpty(headerFontColor.Text) ? " " : headerFontColor.Text;
            headerLinkColor.Text = string.IsNullOrEmpty(headerLinkColor.Text) ? " " : headerLinkColor.Text;
            headerFontHoverColor.Text = string.IsNullOrEmpty(headerFontHoverColor.Text) ? " " : headerFontHoverColor.Text;
            primaryColor.Text = string.IsNullOrEmpty(primaryColor.Text) ? " " : primaryColor.Text;
            secondaryColor.Text = string.IsNullOrEmpty(secondaryColor.Text) ? " " : secondaryColor.Text;
            textLinkColor.Text = string.IsNullOrEmpty(textLinkColor.Text) ? " " : textLinkColor.Text;
            RequiredFieldBackground.Text = string.IsNullOrEmpty(RequiredFieldBackground.Text) ? " " : RequiredFieldBackground.Text;
            appBackgroundColor.Text = string.IsNullOrEmpty(appBackgroundColor.Text) ? " " : appBackgroundColor.Text;
            circleColor1.Text = string.IsNullOrEmpty(circleColor1.Text) ? " " : circleColor1.Text;
            circleColor2.Text = string.IsNullOrEmpty(circleColor2.Text) ? " " : circleColor2.Text;
            circleColor3.Text = string.IsNullOrEmpty(circleColor3.Text) ? " " : circleColor3.Text;
            circleColor4.Text = string.IsNullOrEmpty(circleColor4.Text) ? " " : circleColor4.Text;
        }
        /// <summary>
        /// Copies skin values into the textboxes, using " " for missing ones. Circle colours are
        /// positional: a two-element CircleColors fills circleColor1 and circleColor2 and leaves 3
        /// and 4 as " "; a null array gives four blanks.
        /// </summary>
        private void InitialiseColorPicker()
        {
            headerBackgroundColor.Text = string.IsNullOrEmpty(Skin.HeaderBackgroundColor) ? " " : Skin.HeaderBackgroundColor;
            headerFontColor.Text = string.IsNullOrEmpty(Skin.HeaderFontColor) ? " " : Skin.HeaderFontColor;
            headerLinkColor.Text = string.IsNullOrEmpty(Skin.HeaderLinkColor) ? " " : Skin.HeaderLinkColor;
            headerFontHoverColor.Text = string.IsNullOrEmpty(Skin.HeaderHoverColor) ? " " : Skin.HeaderHoverColor;
            primaryColor.Text = string.IsNullOrEmpty(Skin.PrimaryColor) ? " " : Skin.PrimaryColor;
            secondaryColor.Text = string.IsNullOrEmpty(Skin.SecondaryColor) ? " " : Skin.SecondaryColor;
            textLinkColor.Text = string.IsNullOrEmpty(Skin.TextLinkColor) ? " " : Skin.TextLinkColor;
            RequiredFieldBackground.Text = string.IsNullOrEmpty(Skin.RequiredFieldBackground) ? " " : Skin.RequiredFieldBackground;
            appBackgroundColor.Text = string.IsNullOrEmpty(Skin.BackgroundColor) ? " " : Skin.BackgroundColor;
            circleColor1.Text = Skin.CircleColors == null || Skin.CircleColors.Length < 1 ? " " : Skin.CircleColors[0];
            circleColor2.Text = Skin.CircleColors == null || Skin.CircleColors.Length < 2 ? " " : Skin.CircleColors[1];
            circleColor3.Text = Skin.CircleColors == null || Skin.CircleColors.Length < 3 ? " " : Skin.CircleColors[2];
            circleColor4.Text = Skin.CircleColors == null || Skin.CircleColors.Length < 4 ? " " : Skin.CircleColors[3];
        }

        /// <summary>
        /// Runs on every request, before any Save or click handler, so labels and attributes are
        /// rebuilt each time.
        /// </summary>
        private void ConfigureFormElements()
        {
            btnRemove.Visible = false;

            // Each colour textbox gets the invalid-colour message as its title tooltip.
            string msgInvalidColor = Strings.MsgInvalidColor;

            lblLogos.Text = Strings.Logos;
            lblHeader.Text = Strings.HeaderColors;
            lblSkinLogo.Text = Strings.SkinLogo;
            lblSkinLogo.ToolTip = Strings.SkinLogo;
            lblSkinLogoHelp.Text = Strings.SkinLogoToolTip;

            lblSkinLogoMobile.Text = Strings.SkinLogoMobile;
            lblSkinLogoMobile.ToolTip = Strings.SkinLogoMobile;
            lblSkinLogoMobileHelp.Text = Strings.SkinLogoMobileToolTip;

            logoPreview.AlternateText = logoPreviewThumb.AlternateText = mobilePreview.AlternateText = Strings.LogoPreview;
            btnRemove.Text = Strings.RemoveLogos;
            btnRemove.ToolTip = Strings.RemoveLogosToolTip;

            lblHeaderBackgroundColor.Text = Strings.BackgroundColor;
            lblHeaderBackgroundColorHelp.Text = Strings.BackgroundColorToolTip;
            lblHeaderFontColor.Text = Strings.FontColor;
            lblHeaderFontColorHelp.Text = Strings.FontColorToolTip;
            lblHeaderLinkColor.Text = Strings.FontLinkColor;
            lblHeaderLinkColorHelp.Text = Strings.FontLinkColorToolTip;
            lblHeaderFontHoverColor.Text = Strings.FontHoverColor;
            lblHeaderFontHoverColorHelp.Text = Strings.FontHoverColorToolTip;

            lblColorScheme.Text = Strings.ColorScheme;
            lblPrimaryColor.Text = Strings.PrimaryColor;
            lblPrimaryColorHelp.Text = Strings.PrimaryColorToolTip;
            lblSecondaryColor.Text = Strings.SecondaryColor;
            lblSecondaryColorHelp.Text = Strings.SecondaryColorToolTip;
            lblTextLinkColor.Text = Strings.TextLinkColor;
            lblTextLinkColorHelp.Text = Strings.TextLinkColorToolTip;
            lblRequiredFieldBackground.Text = Strings.RequiredFieldBackground;
            lblRequiredFieldBackgroundHelp.Text = Strings.RequiredFieldBackgroundToolTip;

            lblMobileColorScheme.Text = Strings.MobileColorScheme;
            lblAppBackgroundColor.Text = Strings.AppBackgroundColor;
            lblAppBackgroundColorHelp.Text = Strings.AppBackgroundColorToolTip;

            lblCircleColors.Text = Strings.CircleColors;
            lblCircleColorsHelp.Text = Strings.CircleColorsToolTip;

            lblExampleLink.Text = Strings.SkinKBArticle;

            headerBackgroundColor.Attributes.Add("title", msgInvalidColor);
            headerFontColor.Attributes.Add("title", msgInvalidColor);
            headerLinkColor.Attributes.Add("title", msgInvalidColor);
            headerFontHoverColor.Attributes.Add("title", msgInvalidColor);
            primaryColor.Attributes.Add("title", msgInvalidColor);
            secondaryColor.Attributes.Add("title", msgInvalidColor);
            textLinkColor.Attributes.Add("title", msgInvalidColor);
            RequiredFieldBackground.Attributes.Add("title", msgInvalidColor);
            appBackgroundColor.Attributes.Add("title", msgInvalidColor);
            circleColor1.Attributes.Add("title", msgInvalidColor);
            circleColor2.Attributes.Add("title", msgInvalidColor);
            circleColor3.Attributes.Add("title", msgInvalidColor);
            circleColor4.Attributes.Add("title", msgInvalidColor);

            // Links each input to its help label by ClientID for screen readers; all four circle
            // inputs share one help label.
            fileLogo.Attributes.Add("aria-describedby", lblSkinLogoHelp.ClientID);
            fileMobile.Attributes.Add("aria-describedby", lblSkinLogoMobileHelp.ClientID);
            headerBackgroundColor.Attributes.Add("aria-describedby", lblHeaderBackgroundColorHelp.ClientID);
            headerFontColor.Attributes.Add("aria-describedby", lblHeaderFontColorHelp.ClientID);
            headerLinkColor.Attributes.Add("aria-describedby", lblHeaderLinkColorHelp.ClientID);
            headerFontHoverColor.Attributes.Add("aria-describedby", lblHeaderFontHoverColorHelp.ClientID);
            primaryColor.Attributes.Add("aria-describedby", lblPrimaryColorHelp.ClientID);
            secondaryColor.Attributes.Add("aria-describedby", lblSecondaryColorHelp.ClientID);
            textLinkColor.Attributes.Add("aria-describedby", lblTextLinkColorHelp.ClientID);
            RequiredFieldBackground.Attributes.Add("aria-describedby", lblRequiredFieldBackgroundHelp.ClientID);
            appBackgroundColor.Attributes.Add("aria-describedby", lblAppBackgroundColorHelp.ClientID);
            circleColor1.Attributes.Add("aria-describedby", lblCircleColorsHelp.ClientID);
            circleColor2.Attributes.Add("aria-describedby", lblCircleColorsHelp.ClientID);
            circleColor3.Attributes.Add("aria-describedby", lblCircleColorsHelp.ClientID);
            circleColor4.Attributes.Add("aria-describedby", lblCircleColorsHelp.ClientID);
            // Circle colours 2 to 4 take the shared group label as their accessible name.
            circleColor2.Attributes.Add("aria-labelledby", lblCircleColors.ClientID);
            circleColor3.Attributes.Add("aria-labelledby", lblCircleColors.ClientID);
            circleColor4.Attributes.Add("aria-labelledby", lblCircleColors.ClientID);

            // The reset link is only built for skins not bound to a business unit.
            if (!string.IsNullOrEmpty(ResetUrl) && Skin.BusinessUnitGuid == Guid.Empty)
            {
                var scheme = HttpContext.Current.Request.IsSecureConnection ? "https://" : "http://";
                resetUrl.Value = string.Format("{0}?flag=bypassskincache", ResetUrl.StartsWith(scheme) ? ResetUrl : scheme + ResetUrl);
            }
        }

        /// <summary>
        /// An empty FileUpload counts as valid, so both logo uploads stay optional.
        /// </summary>
        private static bool IsImageValid(FileUpload fileUpload)
        {
            if (fileUpload.HasFile)
            {
                // BinarySearch needs the list in ascending order, and the literal is sorted, so a
                // new extension must go in its sorted position or lookups fail. The
                // case-insensitive comparer lets ".PNG" match ".png".
                ArrayList fileExtensions = new ArrayList(".bmp,.emf,.gif,.jpeg,.jpg,.png,.rle,.tiff,.wmf".Split(','));
                string extension = Functions.SafeGetExtension(fileUpload.FileName);
                return (fileExtensions.BinarySearch(extension, new CaseInsensitiveComparer()) >= 0);
            }

            return true;
        }
        /// <summary>
        /// Called by the host on submit; ResizeImages runs on the upload bytes before the colours
        /// are copied.
        /// </summary>
        public void Save()
        {
            if (BusinessUnitGuid != Guid.Empty)
            {
                // Reloads the tenant skin so that only fields from this form are written over the
                // stored values.
                Skin = SkinController.GetTenantSkin(BusinessUnitGuid, false, true);
            }
            else if (Skin == null)
            {
                Skin = new Skin();
            }

            // On failure Skin is left without form changes and ErrorId says why; the caller should
            // check ErrorId.
            if (ValidateForm() == false)
            {
                return;
            }

            if (fileLogo.HasFile)
            {
                // A new upload replaces the stored logo; no upload keeps the existing bytes, which
                // are still passed through ResizeImages.
                Skin.Logo = fileLogo.FileBytes;
            }

            if (fileMobile.HasFile)
            {
                Skin.LogoMobile = fileMobile.FileBytes;
            }

            ResizeImages();

            Skin.HeaderBackgroundColor = headerBackgroundColor.Text;
            Skin.HeaderFontColor = headerFontColor.Text;
            Skin.HeaderLinkColor = headerLinkColor.Text;
            Skin.HeaderHoverColor = headerFontHoverColor.Text;
            Skin.PrimaryColor = primaryColor.Text;
            Skin.SecondaryColor = secondaryColor.Text;
            Skin.TextLinkColor = textLinkColor.Text;
            Skin.RequiredFieldBackground = RequiredFieldBackground.Text;
            Skin.BackgroundColor = appBackgroundColor.Text;

            // Blank circle inputs are dropped and the rest compacted. Example: circle1 " " and
            // circle2 "#fff" give ["#fff"], which InitialiseColorPicker later shows in
            // circleColor1.
            List<string> colors = new List<string>();
            if (!string.IsNullOrWhiteSpace(circleColor1.Text))
            {
                colors.Add(circleColor1.Text);
            }
            if (!string.IsNullOrWhiteSpace(circleColor2.Text))
            {
                colors.Add(circleColor2.Text);
            }
            if (!string.IsNullOrWhiteSpace(circleColor3.Text))
            {
                colors.Add(circleColor3.Text);
            }
            if (!string.IsNullOrWhiteSpace(circleColor4.Text))
            {
                colors.Add(circleColor4.Text);
            }
            Skin.CircleColors = colors.ToArray();

            // Only tenant skins are persisted here; in every other case the caller saves Skin.
            if (BusinessUnitGuid != Guid.Empty)
            {
                SkinController.UpdateTenantSkin(Skin);
            }
        }

        /// <summary>
        /// Any id other than the two codes, including null or empty, gives an empty string.
        /// </summary>
        public string ErrorIdToMessage(string id)
        {
            if (id == ErrorInvalidImage)
            {
                return Strings.MsgInvalidImage;
            }
            else if (id == ErrorInvalidColor)
            {
                return Strings.MsgInvalidColor;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns at the first failure, so image errors win over colour errors and only one code
        /// is reported.
        /// </summary>
        private bool ValidateForm()
        {
            if (!IsImageValid(fileLogo))
            {
                ErrorId = ErrorInvalidImage;
                return false;
            }

            if (!IsImageValid(fileMobile))
            {
                ErrorId = ErrorInvalidImage;
                return false;
            }

            if (!IsColorCodeValid(headerBackgroundColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(headerFontColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(headerLinkColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(headerFontHoverColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(primaryColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(RequiredFieldBackground.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(secondaryColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(textLinkColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(appBackgroundColor.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(circleColor1.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(circleColor2.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(circleColor3.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            if (!IsColorCodeValid(circleColor4.Text))
            {
                ErrorId = ErrorInvalidColor;
                return false;
            }

            return true;
        }

        protected void btnRemove_Click(object sender, EventArgs e)
        {
            if (BusinessUnitGuid != Guid.Empty)
            {
                Skin = SkinController.GetTenantSkin(BusinessUnitGuid, false, true);
            }
            else if (Skin == null || Skin.ProjectGroupGuid == Guid.Empty)
            {
                // Without a usable Skin, the project group saved in ViewState by an earlier
                // Page_Load is reloaded; failing that, a new empty skin is used.
                if (ViewState["projectgroupId"] != null)
                {
                    // The Guid stored in ViewState is read back through its string form.
                    Guid projectGroupGuid = new Guid(ViewState["projectgroupId"].ToString());
                    ProjectGroup projectGroup = ProjectGroupController.GetProjectGroup(projectGroupGuid, true, null);
                    if (projectGroup == null)
                    {
                        Skin = new Skin();
                    }
                    else
                    {
                        // The project group's own skin becomes the target for clearing.
                        Skin = projectGroup.Skin;
                    }
                }
                else
                {
                    Skin = new Skin();
                }
            }

            // Both logos are cleared together; there is no way to remove only one.
            Skin.LogoMobile = null;
            Skin.Logo = null;

            if (BusinessUnitGuid != Guid.Empty)
            {
                SkinController.UpdateTenantSkin(Skin);
            }

            if (Skin.ProjectGroupGuid != Guid.Empty)
            {
                // Project group skins have their logo removed through ProjectGroupController
                // rather than SkinController.
                ProjectGroupController.RemoveSkinLogo(Skin, "large");
            }

            if (RedirectUrl == null)
            {
                RedirectUrl = Request.Url.ToString();
            }

            // Appends the flag with the correct separator: "/admin?x=1" becomes
            // "/admin?x=1&Removed=1", and "/admin" becomes "/admin?Removed=1".
            Response.Redirect(RedirectUrl + (RedirectUrl.Contains("?") ? "&" : "?") + "Removed=1");
        }

        /// <summary>
        /// Blank or whitespace-only input passes, so every colour is optional. Otherwise it must be
        /// "#" and then 3 or 6 hex digits: "#1a2B3c" and "#fff" pass, "#abcd" and "fff" fail. The
        /// regex checks the untrimmed string, so " #fff" fails.
        /// </summary>
        private bool IsColorCodeValid(string color)
        {
            if (color.Trim() == string.Empty)
            {
                return true;
            }
            Regex regex = new Regex("^#([A-Fa-f0-9]{6}|[A-Fa-f0-9]{3})$");
            return regex.IsMatch(color);
        }

        private void ResizeImages()
        {
            // The desktop logo is fitted within 385x100 pixels.
            if (Skin.Logo != null && Skin.Logo.Length > 0)
            {
                using (MemoryStream thumbnailStream = new MemoryStream(Skin.Logo))
                {
                    System.Drawing.Image img = System.Drawing.Image.FromStream(thumbnailStream);
                    byte[] resizedLogo = GetResizedImageByteArray(img, 385, 100);
                    // An empty result means the image already fits, so the original bytes are
                    // kept.
                    if (resizedLogo.Length > 0)
                    {
                        Skin.Logo = resizedLogo;
                    }
                }
            }

            // With no mobile logo, the desktop logo (already resized above) is the source, so the
            // mobile logo becomes a 60x60-bounded copy of it. If that desktop logo already fits
            // within 60x60, nothing is returned and LogoMobile stays empty.
            var mobile = Skin.Logo;
            if (Skin.LogoMobile != null && Skin.LogoMobile.Length > 0)
            {
                mobile = Skin.LogoMobile;
            }
            if (mobile != null && mobile.Length > 0)
            {
                using (MemoryStream thumbnailStream = new MemoryStream(mobile))
                {
                    System.Drawing.Image img = System.Drawing.Image.FromStream(thumbnailStream);
                    byte[] resizedLogo = GetResizedImageByteArray(img, 60, 60);
                    if (resizedLogo.Length > 0)
                    {
                        Skin.LogoMobile = resizedLogo;
                    }
                }
            }
        }

        /// <summary>
        /// Scales the image to fit within maxWidth by maxHeight, keeping its aspect ratio. It
        /// returns the re-encoded bytes, or an empty array when the image already fits and no
        /// scaling happened.
        /// </summary>
        private static byte[] GetResizedImageByteArray(
            System.Drawing.Image image,
            int maxWidth,
            int maxHeight)
        {
            double width = image.Width;
            double height = image.Height;
            double newWidth = width;
            double newHeight = height;

            if (width > maxWidth || height > maxHeight)
            {
                // The int/double divisions give fractional ratios, and the smaller one is the
                // tighter limit. Example: 800x200 into 385x100 gives 0.48125 against 0.5, so width
                // limits, giving 385x96.25, which the int cast below turns into 385x96.
                if (maxWidth / width < maxHeight / height)
                {
                    // width is the limiting factor: scale image height to width
                    newWidth = width * (maxWidth / width);
                    newHeight = height * (maxWidth / width);
                }
                else
                {
                    // height is the limiting factor -> scale image widht to height
                    newWidth = width * (maxHeight / height);
                    newHeight = height * (maxHeight / height);
                }
            }

            // True only when the branch above scaled the image; an image within bounds keeps its
            // original size.
            if (Math.Abs(newWidth - width) > 0 || Math.Abs(newHeight - height) > 0)
            {
                // Create a new Bitmap object.
                System.Drawing.Image thumbnail = image.GetThumbnailImage((int)newWidth, (int)newHeight, null, IntPtr.Zero);

                // Save Bitmap to ImageStream
                using (MemoryStream ImageStream = new MemoryStream())
                {
                    // The thumbnail is encoded in the source image's format, so a GIF stays a GIF.
                    thumbnail.Save(ImageStream, image.RawFormat);
                    return ImageStream.ToArray();
                }
            }
            else
            {
                return new byte[0];
            }
        }
    }
}
