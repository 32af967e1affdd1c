// Placeholder: the scene Viki is written here.
public static partial class Scenes
{
    public static void Viki() { }
}
