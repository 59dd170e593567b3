// Stand-in for the parts of Android that the head uses: the activity, its attribute, the saved state and the
// resource ids. Nothing here runs on a phone; Program.cs starts the activity as Android would.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }

        /// <summary>What Android does when it launches the activity.</summary>
        public void Launch(OS.Bundle savedInstanceState = null) => OnCreate(savedInstanceState);
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
