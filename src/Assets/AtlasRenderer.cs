/*
 * Redraws every child mesh with one chosen material into a command buffer that the camera runs
 * after forward opaque geometry. OnEnable must run before LateUpdate, since it creates the buffer
 * that LateUpdate refills.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class AtlasRenderer : MonoBehaviour
{
    public Camera Cam;
    MeshFilter[] _meshes;
    public Material Material;
    CommandBuffer _commands;

    void OnEnable()
    {
        // Somewhat hacky way to find all meshes; just use children
        _meshes = GetComponentsInChildren<MeshFilter>();
        _commands = new CommandBuffer();
        _commands.name = "AtlasRenderer " + name;
        Cam.AddCommandBuffer(CameraEvent.AfterForwardOpaque, _commands);
    }

    void OnDisable()
    {
        Cam.RemoveCommandBuffer(CameraEvent.AfterForwardOpaque, _commands);
    }

    void LateUpdate()
    {
        // Clearing first stops draws from piling up across frames, since the buffer stays attached
        // to the camera.
        _commands.Clear();
        foreach (var mf in _meshes)
        {
            for (int i = 0; i < mf.sharedMesh.subMeshCount; ++i)
            {
                _commands.DrawRenderer(mf.GetComponent<MeshRenderer>(), Material, i);
            }
        }
    }
}
