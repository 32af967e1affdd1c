// Placeholder: scenes Menu, Level1 and Level2 and their resources are written here.
public static partial class Scenes
{
    public static void Menu() { }
    public static void Level1() { }
    public static void Level2() { }
    public static void AddResources() { }
}
