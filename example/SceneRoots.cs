// Placeholder: the scene Roots is written here.
public static partial class Scenes
{
    public static void Roots() { }
}
