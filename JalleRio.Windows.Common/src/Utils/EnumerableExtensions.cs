/*
 * Runs an async body over a sequence with bounded concurrency. Partitioner splits the source into
 * degreeOfParallelism partitions, and each partition is drained on its own Task.Run loop that
 * awaits body one item at a time. At most that many bodies are therefore in flight.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace JalleRio.Windows.Common.Utils
{
    public static class EnumerableExtensions
    {
        public static Task ForEachAsync<T>(this IEnumerable<T> source, Func<T, Task> body,
            int degreeOfParallelism = 8)
        {
            // WhenAll completes once every partition is drained, and it faults with the exceptions
            // of any partition that threw. A degreeOfParallelism below 1 is rejected by
            // GetPartitions.
            return Task.WhenAll(
                from partition in Partitioner.Create(source).GetPartitions(degreeOfParallelism)
                select Task.Run(async delegate
                {
                    using (partition)
                        while (partition.MoveNext())
                            await body(partition.Current);
                }));
        }
    }
}
