/*
 * Runs the example program against the sample scene in the streaming assets and checks what it
 * builds and prints. Some tests feed scripted input lines to Program.Main through Run. Others call
 * Build and Engine.Frame directly and must end with Engine.Quit so that the static scene is empty
 * again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, as the scene is static
public class Tests
{
    const string Assets = "../../../../src/Assets/StreamingAssets";

    /// <summary>
    /// Each frame's output starts with "camera ", so splitting on it and dropping the empty text in
    /// front gives one entry per input line. For example, Run("\n\n\n")[2] is the third frame.
    /// </summary>
    static string[] Run(string input)
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        Program.Main([Assets, "sample"]);
        return output.ToString().Split("camera ")[1..];
    }

    [Fact]
    public void ReadsScene()
    {
        var (camera, _) = Program.Build(Assets, "sample");
        Engine.Frame();
        var values = camera.buffers[0].draws[0].material.values;
        var person = UnityEngine.Object.FindObjectsOfType<DynamicObject>()[0];
        // Quit runs before the asserts so that a failing assert still leaves an empty scene for
        // the next test.
        Engine.Quit();
        Assert.Equal(System.Numerics.Vector4.UnitW, ((Texture)values["_ColorTex"]).pixels[0]);
        Assert.Equal(0.5f, ((Texture)values["_DepthTex"]).pixels[511].X, 1e-4f);
        Assert.Equal((Assets + "/sample/a.mp4", 64, 128), (person.videoPlayer.url, person.rt.width, person.rt.height));
        // Null pixels is what the stub's RenderTexture.Release leaves.
        Assert.Null(person.rt.pixels);
    }

    [Fact]
    public void EnvironmentDrawsThePointsBetweenThePoles() => Assert.Contains("RenderFreeViewpointOmnidirectional: 118784 points, _Scale 2.5, _cameraHeight 1.6, _cropPoleHeight 12", Run("\n")[0]);

    [Fact]
    public void DynamicObjectTakesThePoseOfEachFrameAndFacesTheCentre() => Assert.Contains("Dynamic Object 0 frame 3 (1, 0, 2) size (1, 1, 2.5) facing (-0.447, 0, -0.894)", Run("\n\n\n")[2]);

    [Fact]
    public void KeysMoveTheCamera() => Assert.StartsWith("(-0.01, 0, 0.01)", Run("up\nleft\n")[1]);

    [Fact]
    public void MouseTurnsTheCameraOnlyWhileTheButtonIsHeld()
    {
        var (camera, _) = Program.Build(Assets, "sample");
        (Input.keys, Input.axes) = ([], new() { ["Mouse X"] = 9, ["Mouse Y"] = 9 });
        Engine.Frame();
        Input.keys = ["mouse 0"];
        Engine.Frame();
        Engine.Quit();
        Assert.Equal(-0.5f, camera.transform.forward.X, 1e-3f);
    }

    [Fact]
    public void TriggerSwitchesVideoModeOnAndOff()
    {
        // Three input lines give three frames: one with no press, one after the first press and
        // one after the second. In the middle frame no buffer name containing "Renderer" is
        // printed.
        var frames = Run("\ntrigger\ntrigger\n");
        Assert.DoesNotContain("Renderer", frames[1]);
        Assert.Contains("AtlasRenderer Interest Object: 2 draws\nRenderFreeViewpointOmnidirectional", frames[2]);
    }

    [Fact]
    public void AtlasDrawsEachSubmeshOnceAFrame() => Assert.Contains("AtlasRenderer Interest Object: 2 draws", Run("\n\n")[1]);
}
