using System;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Marks an asynchronous method whose task callers must await: the store's state is only
    /// consistent once it has completed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class YouMustAwaitAttribute : Attribute
    {
    }
}
