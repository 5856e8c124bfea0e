/*
 * Builds a scene from a JSON description in a streaming-assets subfolder. It blits the
 * environment's color and depth PNGs into the assigned render textures, spawns one video billboard
 * per dynamic object with its video path, render texture and pose list, and hands scale and camera
 * height to every EnvironmentRenderer found. Every file name in the JSON is relative to that
 * folder, and the render textures made for objects are released on destroy.
 */
using UnityEngine;
using SimpleJSON;
using System.Globalization;
using System;
using System.IO;
using UnityEngine.Video;
using Pngcs.Unity;
using UnityEngine.Rendering;

public class ReadScene : MonoBehaviour
{
    // Json file
    [SerializeField] string path;

    // Environment
    [SerializeField] RenderTexture EnvironmentColor;
    [SerializeField] RenderTexture EnvironmentDepth;

    // Player
    [SerializeField] Transform PlayerTransform;

    // Dynamic objects
    [SerializeField] GameObject DynamicObjectPrefab;
    DynamicObject[] DynamicObjects;

    void Start()
    {

        // path names a subfolder of StreamingAssets that must contain scene.json.
        string jsonFile = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, path, "scene.json"));
        var scene = JSON.Parse(jsonFile);

        // Create the environment
        var environment = scene["environment"];
        CreateEnvironment(environment);

        // Dynamic Objects
        var dynamicObjects = scene["dynamic_objects"].AsArray;
        CreateDynamicObjects(dynamicObjects);

        // Assign the scale and camera height to the EnvironmentRenderers
        var environmentRenderers = FindObjectsOfType<EnvironmentRenderer>();
        foreach (EnvironmentRenderer er in environmentRenderers)
        {
            // Numbers are stored as strings and parsed with invariant culture, so "1.5" reads the
            // same under any locale.
            er.scale = float.Parse((string)environment["scale"], CultureInfo.InvariantCulture);
            er.cameraHeight = float.Parse((string)scene["camera_height"], CultureInfo.InvariantCulture);
        }
    }

    private void CreateEnvironment(JSONNode environment)
    {   
        // Load color texture
        LoadRenderTexture(Path.Combine(Application.streamingAssetsPath, path, (string)environment["color"]), EnvironmentColor);

        // Load depth texture
        LoadRenderTexture(Path.Combine(Application.streamingAssetsPath, path, (string)environment["depth"]), EnvironmentDepth);
    }

    private void CreateDynamicObjects(JSONArray objects)
    {
        // Sized to the JSON count, so slot i matches object i and its name suffix.
        DynamicObjects = new DynamicObject[objects.Count];

        for (int i = 0; i < objects.Count; i++)
        {
            DynamicObjects[i] = CreateDynamicObject(objects[i], i);
        }
    }

    private DynamicObject CreateDynamicObject(JSONNode obj, int index)
    {
        // Initialize DynamicObject
        var go = Instantiate(DynamicObjectPrefab, transform);
        go.name = "Dynamic Object " + index;
        var dynamicObject = go.GetComponent<DynamicObject>();
        // Always true here, so spawned objects face the world origin rather than the player.
        dynamicObject.worldAligned = true;
        dynamicObject.playerTransform = PlayerTransform;

        // Assign a video URL to the video player
        var videoPlayer = go.GetComponent<VideoPlayer>();
        videoPlayer.url = Path.Combine(Application.streamingAssetsPath, path, (string)obj["video"]);

        // Create Render Texture
        RenderTexture rt = new RenderTexture((int)obj["video_width"], (int)obj["video_height"], 0);
        dynamicObject.rt = rt;

        // Assign poses
        dynamicObject.poses = obj["pose"].AsArray;

        return dynamicObject;
    }

    private void LoadRenderTexture(string pathImage, RenderTexture rt)
    {
        var texture = PNG.Read(pathImage);
        // Blit copies the decoded PNG into the existing render texture, scaling it to that
        // texture's size.
        Graphics.Blit(texture, rt);
    }

    void OnDestroy()
    {
        foreach (var obj in DynamicObjects)
        {
            obj.rt.Release();
        }
    }
}
