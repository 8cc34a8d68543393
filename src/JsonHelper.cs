using System;
using UnityEngine;

public static class JsonHelper
{
    // JsonUtility reads objects only, so a top-level JSON array is wrapped as {"array":[...]}.
    public static T[] getJsonArray<T>(string json)
    {
        return JsonUtility.FromJson<Wrapper<T>>("{\"array\":" + json + "}").array;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
