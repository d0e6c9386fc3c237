using Intelledox.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace Intelledox.Controller
{
    /// <summary>
    /// Project groups are made elsewhere in the product; here they are read from the store and their logos removed.
    /// </summary>
    public static class ProjectGroupController
    {
        const string StoreFile = "projectgroups.xml";

        public static ProjectGroup GetProjectGroup(Guid projectGroupGuid, bool includeSkin, IDbTransaction transaction)
        {
            // Every stored group must have a Skin or this lookup throws. Returns null when no
            // group has this guid.
            return XmlStore.Load<ProjectGroup>(StoreFile).Find(g => g.Skin.ProjectGroupGuid == projectGroupGuid);
        }

        public static void RemoveSkinLogo(Skin skin, string logoSize)
        {
            List<ProjectGroup> projectGroups = XmlStore.Load<ProjectGroup>(StoreFile);
            ProjectGroup projectGroup = projectGroups.Find(g => g.Skin.ProjectGroupGuid == skin.ProjectGroupGuid);
            // Only the logos are cleared and the rest of the skin is saved back as it was. The
            // group must exist, or this throws.
            projectGroup.Skin.Logo = null;
            projectGroup.Skin.LogoMobile = null;
            XmlStore.Save(StoreFile, projectGroups);
        }
    }
}
