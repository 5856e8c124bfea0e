/*
 * Builds a scene by hand, as a Unity scene file would, and plays it as a console loop with one
 * line of standard input per frame. Build wires up the camera, a dynamic-object prefab, the scene
 * reader, a 3D group holding the atlas object and a billboard, and the VR switcher. It returns the
 * camera and the trigger action handed to the switcher. Main turns each line into held keys, mouse
 * axes or a trigger press, runs one engine frame, and prints the camera pose, every dynamic object
 * and every command buffer. All objects live in the stub engine's static scene until Engine.Quit
 * clears it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Video;
using Valve.VR;

public static class Program
{
    public static (Camera, SteamVR_Action_Boolean) Build(string streamingAssets, string sceneName)
    {
        Application.streamingAssetsPath = streamingAssets;
        // The same two 512 by 256 textures go to both the environment renderer and the scene
        // reader, so both work on one color texture and one depth texture.
        RenderTexture color = new(512, 256, 0), depth = new(512, 256, 0);
        var cameraObject = new GameObject("Main Camera");
        var camera = cameraObject.AddComponent<Camera>();
        var environment = cameraObject.AddComponent<EnvironmentRenderer>();
        Set(environment, "FreeViewpointOmnidirectionalShader", new Shader { name = "FreeViewpointOmnidirectional" }, "ColorTexture", color, "DepthTexture", depth);
        environment.cropPoleCoefficient = 0.1f;
        cameraObject.AddComponent<MoveCameraKeyboard>();
        cameraObject.AddComponent<MoveCameraMouse>();
        var prefab = new GameObject("Dynamic Object");
        // A new GameObject adds itself to the scene. Taking the prefab out keeps the engine from
        // starting or updating it and keeps FindObjectsOfType from listing it, while copies made
        // with Instantiate add themselves back.
        Engine.Scene.Remove(prefab);
        prefab.AddComponent<DynamicObject>();
        prefab.AddComponent<VideoPlayer>();
        Set(new GameObject("Scene").AddComponent<ReadScene>(), "path", sceneName, "EnvironmentColor", color, "EnvironmentDepth", depth, "PlayerTransform", camera.transform, "DynamicObjectPrefab", prefab);
        var scene3D = new GameObject("Scene 3D");
        var interestObject = new GameObject("Interest Object");
        var billboard = new GameObject("Billboard");
        interestObject.transform.SetParent(scene3D.transform);
        billboard.transform.SetParent(scene3D.transform);
        var atlas = interestObject.AddComponent<AtlasRenderer>();
        (atlas.Cam, atlas.Material) = (camera, new Material(new Shader { name = "Atlas" }));
        interestObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { subMeshCount = 2 };
        interestObject.AddComponent<MeshRenderer>();
        billboard.AddComponent<MeshRenderer>();
        var vr = new GameObject("VR").AddComponent<SwitchVideo3DVR>();
        (vr.TriggerClick, vr.Scene3D, vr.EnvironmentRenderer) = (new(), scene3D, environment);
        return (camera, vr.TriggerClick);
    }

    // As the engine's scene loading does
    static void Set(object target, params object[] fields)
    {
        // Fields come as name-then-value pairs; for example ("path", sceneName) sets the private
        // field path. A name that GetField does not find gives null, so SetValue throws
        // NullReferenceException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }

    public static void Main(string[] args)
    {
        // With the invariant culture, float.Parse reads a dot as the decimal separator and printed
        // numbers use one, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var (camera, trigger) = Build(args[0], args[1]);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ');
            bool drag = words[0] == "drag";
            // The line "drag dx dy" holds mouse button 0 and sets the Mouse X and Mouse Y axes.
            // Any other line holds each of its words as a key with every axis at zero, so "up
            // left" holds both keys.
            Input.keys = drag ? ["mouse 0"] : words.ToHashSet();
            Input.axes = drag ? new() { ["Mouse X"] = float.Parse(words[1]), ["Mouse Y"] = float.Parse(words[2]) } : new();
            if (words.Contains("trigger"))
            {
                trigger.Press();
            }
            Engine.Frame();
            Console.WriteLine($"camera {Text(camera.transform.position)} forward {Text(camera.transform.forward)}");
            foreach (var d in UnityEngine.Object.FindObjectsOfType<DynamicObject>())
            {
                var t = d.transform;
                Console.WriteLine($"{d.name} frame {d.videoPlayer.frame} {Text(t.position)} size {Text(t.localScale)} facing {Text(t.rotation * Vector3.up)}");
            }
            foreach (var buffer in camera.buffers)
            {
                var values = buffer.draws[0].material.values;
                // A buffer whose first draw has points prints the point count and three shader
                // values; any other buffer prints only how many draws it holds.
                Console.WriteLine(buffer.draws[0].vertexCount > 0
                    ? $"{buffer.name}: {buffer.draws[0].vertexCount} points, _Scale {Text(values["_Scale"])}, _cameraHeight {Text(values["_cameraHeight"])}, _cropPoleHeight {Text(values["_cropPoleHeight"])}"
                    : $"{buffer.name}: {buffer.draws.Count} draws");
            }
        }
        Engine.Quit();
    }

    // + 0 turns -0 into 0
    static string Text(object number) => (Math.Round(Convert.ToDouble(number), 3) + 0).ToString();

    static string Text(Vector3 v) => $"({Text(v.X)}, {Text(v.Y)}, {Text(v.Z)})";
}
