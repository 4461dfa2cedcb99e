// Placeholder for the EarthPortal world scene, the scene the main login opens; the world scene's
// own builder replaces it.
namespace Example
{
    public static partial class Scenes
    {
        static void EarthPortal() { }
    }
}
