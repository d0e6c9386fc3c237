using Intelledox.Model;
using System;
using System.Collections.Generic;

namespace Intelledox.Controller
{
    public static class SkinController
    {
        const string StoreFile = "skins.xml";

        /// <summary>
        /// The skin stored for a tenant, or a new one for that tenant when none is stored yet.
        /// </summary>
        public static Skin GetTenantSkin(Guid businessUnitGuid, bool useCache, bool includeLogos)
        {
            Skin skin = XmlStore.Load<Skin>(StoreFile).Find(s => s.BusinessUnitGuid == businessUnitGuid);
            // The new skin is not stored; it only reaches the file once UpdateTenantSkin saves it.
            return skin ?? new Skin { BusinessUnitGuid = businessUnitGuid };
        }

        public static void UpdateTenantSkin(Skin skin)
        {
            List<Skin> skins = XmlStore.Load<Skin>(StoreFile);
            // Replace rather than append, so the file keeps at most one skin per tenant; the saved
            // one goes last.
            skins.RemoveAll(s => s.BusinessUnitGuid == skin.BusinessUnitGuid);
            skins.Add(skin);
            XmlStore.Save(StoreFile, skins);
        }
    }
}
