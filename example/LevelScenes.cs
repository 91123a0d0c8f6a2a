// The new levels (GameControl and carDriver): built by the host as the scene files would hold them.
public static partial class Scenes
{
    static void RegisterLevels() { }
}
