// The old stages (MainControl and Car): built by the host as the scene files would hold them.
public static partial class Scenes
{
    static void RegisterStages() { }
}
