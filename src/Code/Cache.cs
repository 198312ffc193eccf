/*
 * Wraps MemoryCache.Default, so every Cache from CacheFactory shares one process-wide store with
 * absolute expiry times.
 */
using System;
using System.Runtime.Caching;

namespace Right.Code
{
    /// <summary>
    /// 缓存工厂
    /// </summary>
    public class CacheFactory
    {
        public static Cache Cache()
        {
            return new Cache();
        }
    }

    /// <summary>
    /// 进程内缓存，条目到期后不再返回
    /// </summary>
    public class Cache
    {
        public T GetCache<T>(string cacheKey) where T : class
        {
            // Null when the key is missing, has expired or holds another type.
            return MemoryCache.Default.Get(cacheKey) as T;
        }

        public void WriteCache<T>(T value, string cacheKey, DateTime expireTime) where T : class
        {
            // Replaces any value already under the key.
            MemoryCache.Default.Set(cacheKey, value, new DateTimeOffset(expireTime));
        }
    }
}
