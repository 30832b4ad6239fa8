// Stands in for Firebase's task extensions (Firebase.Extensions): a continuation runs on the engine
// thread during a frame step, as the SDK runs it on Unity's main thread.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) => task.ContinueWith(continuation, UnityHost.MainThread);

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) => task.ContinueWith(continuation, UnityHost.MainThread);
    }
}
