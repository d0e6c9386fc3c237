/*
 * Wraps the skin that the store keeps for each project group.
 */
namespace Intelledox.Model
{
    public class ProjectGroup
    {
        public Skin Skin { get; set; }
    }
}
