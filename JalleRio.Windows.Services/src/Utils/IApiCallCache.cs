/*
 * Cache contract for reference-type results keyed by string: fetch live or return cached, wrapped
 * in LiveOrCached, or refresh an entry.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Services.Utils
{
    public interface IApiCallCache<T> where T : class
    {
        Task<LiveOrCached<T>> FetchOrGetCached(string cacheKey, Func<Task<T>> fetchOperation);

        Task UpdateCache(string cacheKey, Func<Task<T>> fetchOperation);
    }
}
