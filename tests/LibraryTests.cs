/*
 * Runs the LibraryExamples entry points with Console output captured and checks the printed lines.
 * It also checks ResourceLoader.FileExists and the instance list of ScriptableSettingsEditorUtils
 * directly. Run swaps Console.Out for a StringWriter and restores the old writer in finally, so an
 * example that throws does not leave later output redirected.
 */
using System;
using System.IO;
using System.Linq;
using Unity.VisualScripting.TextureAssets;
using UnityEditor.XR.Interaction.Toolkit.Utilities.Internal;
using UnityEngine;
using Xunit;

// The short examples of the TextureAssets and services core libraries and of the editor hook, and
// the rules they rest on.
public class LibraryTests
{
    static string Run(Action example)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            example();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return output.ToString();
    }

    [Fact]
    public void TextureFoundPrintsItsBytes()
    {
        var output = Run(() => LibraryExamples.Texture("icon.png"));
        // The file name comes back as its dotted embedded-resource name, and the byte count must
        // be positive.
        Assert.Contains("normalized: Assets.Resources.icon.png", output);
        Assert.Contains("exists: True", output);
        Assert.Matches(@"bytes: [1-9]\d*", output);
    }

    [Fact]
    public void TextureMissingIsNotThere()
    {
        var output = Run(() => LibraryExamples.Texture("nope.png"));
        Assert.Contains("exists: False", output);
        Assert.Contains("not there", output);
    }

    [Fact]
    public void ResourcesListsTheEmbeddedIcon()
    {
        Assert.Contains("Assets.Resources.icon.png", Run(LibraryExamples.ListResources));
    }

    [Fact]
    public void UserIdIsReadBackUnderTheKey()
    {
        Assert.Contains(": player-7", Run(() => LibraryExamples.UserId("player-7")));
    }

    [Fact]
    public void EditorLoadFindsTheSettingsAndLoadsThemFromTheirPath()
    {
        var output = Run(LibraryExamples.EditorLoad);
        Assert.Contains("settings found: 1, first: ExampleSettings (ExampleSettings)", output);
        Assert.Contains("Resources.Load(\"XRI/ExampleSettings\"): ExampleSettings (ExampleSettings)", output);
    }

    [Fact]
    public void FileExistsIgnoresSurroundingSpaces()
    {
        // Spaces around the name are trimmed before the lookup.
        Assert.True(ResourceLoader.FileExists("  Assets.Resources.icon.png "));
    }

    [Fact]
    public void SettingsTypeWithoutPathAttributeIsSkipped()
    {
        // EditorLoad runs first so the settings scan has happened. A type without the path
        // attribute still loads through Resources but is absent from the instance list.
        Run(LibraryExamples.EditorLoad);
        Assert.NotNull(Resources.Load<UnlistedSettings>("MySettings/UnlistedSettings"));
        Assert.Empty(ScriptableSettingsEditorUtils.instances.OfType<UnlistedSettings>());
    }
}
