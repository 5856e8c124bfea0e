/*
 * Plays a video on a billboard and drives its position and size from a pose list indexed by the
 * current video frame, then turns it each frame to face the world origin or the player. The poses,
 * alignment flag and player transform are filled in by ReadScene right after instantiation.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Rendering;
using SimpleJSON;
using System;

public class DynamicObject : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public Transform playerTransform;
    public bool worldAligned;
    public RenderTexture rt;

    public JSONArray poses;

    private Vector3 scale;

    void Start()
    {
        scale = transform.localScale;
        videoPlayer = GetComponent<VideoPlayer>();
        videoPlayer.Play();
    }

    // Update is called once per frame
    void Update()
    {
        int frame = Convert.ToInt32(videoPlayer.frame);

        // A negative frame, or one past the last pose, keeps the previous pose.
        if (frame >= 0 && frame < poses.Count)
        {
            SetPose(poses[frame]);
        }

        Orient();
    }

    public void SetPose(JSONNode pose)
    {
        Utils.SetJSONPoseBillboard(transform, pose);
        // Size multiplies the scale captured in Start, so a size of (2,1,1) on a (1,1,1) prefab
        // doubles only x.
        transform.localScale = Vector3.Scale(scale, Utils.JSONToVector3(pose["size"]));
    }

    void Orient()
    {
        Vector3 direction;
        if (worldAligned)
        {
            direction = new Vector3(-transform.position.x, 0f, -transform.position.z);
        } else
        {
            direction = new Vector3(playerTransform.position.x, 0f, playerTransform.position.z) - new Vector3(transform.position.x, 0f, transform.position.z);
        }
        // Zeroing y makes the turn a pure yaw; the fixed 90° about x is applied after facing.
        transform.rotation = Quaternion.LookRotation(direction.normalized) * Quaternion.Euler(90f, 0f, 0f);
    }
}
