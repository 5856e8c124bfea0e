/*
 * Converts SimpleJSON nodes holding x, y and z strings into a Vector3, and applies a pose's
 * position to a transform's local position.
 */
using UnityEngine;
using SimpleJSON;
using System.Globalization;

public static class Utils
{
    public static void SetJSONPoseBillboard(Transform transform, JSONNode pose)
    {
        var pos = Utils.JSONToVector3(pose["position"]);

        transform.localPosition = pos;
    }

    public static Vector3 JSONToVector3(JSONNode jsonVector3)
    {
        // Invariant culture keeps '.' as the decimal point.
        return new Vector3(float.Parse(jsonVector3["x"], CultureInfo.InvariantCulture), float.Parse(jsonVector3["y"], CultureInfo.InvariantCulture), float.Parse(jsonVector3["z"], CultureInfo.InvariantCulture));
    }
}
