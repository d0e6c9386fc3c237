<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Register Src="~/SkinSettings.ascx" TagPrefix="uc" TagName="SkinSettings" %>
<%@ Import Namespace="Intelledox.Controller" %>
<%@ Import Namespace="Intelledox.Model" %>
<script runat="server">
    // The hosting page's part: which skin the control edits, where it resets, and the Save button.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request.QueryString["tenant"]))
        {
            skinSettings.BusinessUnitGuid = new Guid(Request.QueryString["tenant"]);
        }
        else if (!string.IsNullOrEmpty(Request.QueryString["projectgroup"]))
        {
            ProjectGroup projectGroup = ProjectGroupController.GetProjectGroup(new Guid(Request.QueryString["projectgroup"]), true, null);
            if (projectGroup != null)
            {
                skinSettings.Skin = projectGroup.Skin;
            }
        }

        skinSettings.ResetUrl = Request.Url.Authority + Request.ApplicationPath;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        skinSettings.Save();
        lblMessage.Text = skinSettings.ErrorIdToMessage(skinSettings.ErrorId);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Skin settings</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <uc:SkinSettings ID="skinSettings" runat="server" />
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Label ID="lblMessage" runat="server" />
    </form>
</body>
</html>
