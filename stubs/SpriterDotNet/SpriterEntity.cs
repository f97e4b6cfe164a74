// Replacement for the Spriter importer plug-in (SpriterDotNet), which no registry serves: the
// entity of a Spriter file, with the member that src calls.
namespace SpriterDotNet
{
    public class SpriterEntity
    {
        public string Name { get; set; }
    }
}
