/*
 * Toggles between a 3D description mode and a video mode on each trigger press, by showing or
 * hiding the scene's first child, the second child's mesh renderer and the environment renderer.
 * The listener is attached only while this component is enabled.
 */
using UnityEngine;
using Valve.VR;

public class SwitchVideo3DVR : MonoBehaviour
{
    public SteamVR_Action_Boolean TriggerClick;
    public GameObject Scene3D;
    GameObject InterestObject;
    MeshRenderer Billboard;
    public EnvironmentRenderer EnvironmentRenderer;

    private SteamVR_Input_Sources inputSource;
    /// <summary>
    /// Starts false, so the first press enters video mode.
    /// </summary>
    bool VideoMode;

    private void Start()
    {
        InterestObject = Scene3D.transform.GetChild(0).gameObject;
        Billboard = Scene3D.transform.GetChild(1).GetComponent<MeshRenderer>();
    }

    private void OnEnable()
    {
        TriggerClick.AddOnStateDownListener(SwitchMode, inputSource);
    }

    private void OnDisable()
    {
        TriggerClick.RemoveOnStateDownListener(SwitchMode, inputSource);
    }

    private void SwitchMode(SteamVR_Action_Boolean fromAction, SteamVR_Input_Sources fromSource)
    {
        VideoMode = !VideoMode;
        if (VideoMode)
        {
            SetVideoMode();
        } else
        {
            // Description mode
            Set3DMode();
        }
    }

    private void Set3DMode()
    {
        InterestObject.SetActive(true);
        Billboard.enabled = true;
        // Re-enabling the EnvironmentRenderer runs its OnEnable again, which rebuilds its material
        // and command buffer.
        EnvironmentRenderer.enabled = true;
    }

    private void SetVideoMode()
    {
        InterestObject.SetActive(false);
        Billboard.enabled = false;
        EnvironmentRenderer.enabled = false;
    }
}
