/*
 * Carries a tenant's or project group's look: two logo images as raw bytes, colour strings and an
 * array of circle colours, all public read-write, which XmlSerializer needs to store and restore
 * them.
 */
using System;

namespace Intelledox.Model
{
    public class Skin
    {
        public Guid BusinessUnitGuid { get; set; }
        public Guid ProjectGroupGuid { get; set; }
        public byte[] Logo { get; set; }
        public byte[] LogoMobile { get; set; }
        public string HeaderBackgroundColor { get; set; }
        public string HeaderFontColor { get; set; }
        public string HeaderLinkColor { get; set; }
        public string HeaderHoverColor { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string TextLinkColor { get; set; }
        public string RequiredFieldBackground { get; set; }
        public string BackgroundColor { get; set; }
        public string[] CircleColors { get; set; }
    }
}
