/*
 * A Lazy whose Value is a Task, started on the thread pool the first time Value is read.
 */
using System;
using System.Threading.Tasks;


namespace JalleRio.Windows.Core.Utils
{
  public class AsyncLazy<T> : Lazy<Task<T>>
  {
    public AsyncLazy(Func<T> valueFunc)
      : base(() => Task.Run(valueFunc))
    {
    }

    public AsyncLazy(Func<Task<T>> valueFunc)
      : base(() => Task.Run(valueFunc))
    {
    }
  }
}
