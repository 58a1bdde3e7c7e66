// Stand-in for BruTile.Cache: tile caches keyed by TileIndex; NullCache keeps nothing, FileCache
// keeps each tile as a file <directory>/<level>/<col>/<row>[.<format>] until it expires.
using System;
using System.IO;

namespace BruTile.Cache
{
    public interface ITileCache<T>
    {
        void Add(TileIndex index, T tile);
        void Remove(TileIndex index);
        T Find(TileIndex index);
    }

    public interface IPersistentCache<T> : ITileCache<T>
    {
    }

    public class NullCache : IPersistentCache<byte[]>
    {
        public void Add(TileIndex index, byte[] tile) { }
        public void Remove(TileIndex index) { }
        public byte[] Find(TileIndex index) { return null; }
    }

    public class FileCache : IPersistentCache<byte[]>
    {
        private readonly string _directory;
        private readonly string _format;
        private readonly TimeSpan _cacheExpireTime;

        /// <summary>A zero expire time keeps tiles for ever.</summary>
        public FileCache(string directory, string format, TimeSpan cacheExpireTime)
        {
            _directory = directory;
            _format = format;
            _cacheExpireTime = cacheExpireTime;
        }

        public void Add(TileIndex index, byte[] tile)
        {
            var file = GetFileName(index);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, tile);
        }

        public void Remove(TileIndex index)
        {
            var file = GetFileName(index);
            if (File.Exists(file)) File.Delete(file);
        }

        public byte[] Find(TileIndex index)
        {
            var file = GetFileName(index);
            if (!File.Exists(file)) return null;
            if (_cacheExpireTime != TimeSpan.Zero && DateTime.Now - File.GetLastWriteTime(file) > _cacheExpireTime) return null;
            return File.ReadAllBytes(file);
        }

        private string GetFileName(TileIndex index)
        {
            var name = string.IsNullOrEmpty(_format) ? index.Row.ToString() : index.Row + "." + _format;
            return Path.Combine(_directory, index.Level, index.Col.ToString(), name);
        }
    }
}
