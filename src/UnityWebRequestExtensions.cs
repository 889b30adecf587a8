using UnityEngine.Networking;
using System.Threading.Tasks;
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Extension methods for UnityWebRequestAsyncOperation to enable cleaner async/await code.
/// </summary>
public static class UnityWebRequestExtensions
{
    /// <summary>
    /// Allows awaiting a UnityWebRequestAsyncOperation.
    /// </summary>
    public static TaskAwaiter<UnityWebRequest> GetAwaiter(this UnityWebRequestAsyncOperation asyncOp)
    {
        TaskCompletionSource<UnityWebRequest> tcs = new TaskCompletionSource<UnityWebRequest>();
        asyncOp.completed += obj => tcs.SetResult(asyncOp.webRequest);
        return tcs.Task.GetAwaiter();
    }
}
