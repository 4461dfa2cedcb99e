// Stand-in for PlayFab.PlayFabCloudScriptAPI and PlayFab.CloudScriptModels. The game's cloud
// functions are server code that is not in this project: every function answers success with an
// empty JSON object after a frame, and the call is logged with its name and parameters.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.CloudScriptModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabCloudScriptAPI
    {
        public static void ExecuteFunction(ExecuteFunctionRequest request, Action<ExecuteFunctionResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServerState.Call("/CloudScript/ExecuteFunction", true, _ =>
            {
                Debug.Log("PlayFab ExecuteFunction " + request.FunctionName + " " + JsonConvert.SerializeObject(request.FunctionParameter));
                return new ExecuteFunctionResult { FunctionName = request.FunctionName, FunctionResult = new JObject() };
            }, resultCallback, errorCallback);
        }
    }
}

namespace PlayFab.CloudScriptModels
{
    public class EntityKey
    {
        public string Id;
        public string Type;
    }

    public class ExecuteFunctionRequest
    {
        public EntityKey Entity;
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    public class ExecuteFunctionResult
    {
        public string FunctionName;
        /// <summary>The function's JSON answer (a JObject here); ToString gives its text.</summary>
        public object FunctionResult;
        public bool? FunctionResultTooLarge;
        public int ExecutionTimeMilliseconds;
    }
}
