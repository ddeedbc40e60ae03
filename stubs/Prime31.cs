// Stand-in for Prime31's utilities (Prime31): logObject writes the object to the log as JSON.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(JsonSerializer.Serialize(obj));
        }
    }
}
