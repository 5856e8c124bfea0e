/*
 * Draws an omnidirectional color-and-depth image as a point cloud. The command buffer issues one
 * procedural point per color pixel, minus cropped rows at each pole, and the shader reads the
 * textures and parameters pushed into the material every Update. The buffer is built once in
 * OnEnable, so crop and texture size changes apply only after re-enabling.
 */
using SimpleJSON;
using Unity.Collections;
using UnityEngine;
using UnityEngine.Rendering;

public class EnvironmentRenderer : MonoBehaviour
{

    [SerializeField] Shader FreeViewpointOmnidirectionalShader;
    [SerializeField] RenderTexture ColorTexture;
    [SerializeField] RenderTexture DepthTexture;

    Material material;

    public float scale;
    public float cameraHeight;
    public float cropPoleCoefficient;
    private int cropPoleHeight;

    private CommandBuffer _commands;

    void OnEnable()
    {
        material = new Material(FreeViewpointOmnidirectionalShader);
        // Half the height times the coefficient: 2048 rows with 0.1 gives (int)(0.1*1024) = 102
        // rows at each pole.
        cropPoleHeight = (int)(cropPoleCoefficient * (ColorTexture.height / 2));
        _commands = new CommandBuffer();
        //Assigns a name for the command buffer. This name will then show up in frame debugger.
        _commands.name = "RenderFreeViewpointOmnidirectional";
        // For 4096x2048 with 102 cropped rows, this draws 4096*(2048-204) points.
        _commands.DrawProcedural(Matrix4x4.identity, material, shaderPass: 0, MeshTopology.Points, vertexCount: ColorTexture.width * (ColorTexture.height - 2 * cropPoleHeight), instanceCount: 1);

        GetComponent<Camera>().AddCommandBuffer(CameraEvent.BeforeSkybox, _commands);
    }

    private void Update()
    {
        material.SetTexture("_ColorTex", ColorTexture);
        material.SetTexture("_DepthTex", DepthTexture);
        material.SetInt("_Width", ColorTexture.width);
        material.SetInt("_Height", ColorTexture.height);
        material.SetFloat("_horizontalAngleShift", 1.5707f);
        material.SetFloat("_Scale", scale);
        material.SetFloat("_cameraHeight", cameraHeight);
        material.SetInt("_cropPoleHeight", cropPoleHeight);
    }

    void OnDisable()
    {
        GetComponent<Camera>().RemoveCommandBuffer(CameraEvent.BeforeSkybox, _commands);
    }
}
