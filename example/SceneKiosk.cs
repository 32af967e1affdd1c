// Placeholder: the scene Kiosk is written here.
public static partial class Scenes
{
    public static void Kiosk() { }
}
