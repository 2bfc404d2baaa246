// Stand-in for the XNA Framework 3.1 host: content loading from the files under the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        /// <summary>Taken relative to the program's folder.</summary>
        public string RootDirectory { get; set; } = "";

        /// <summary>Finds the file whose path, less its extension, is RootDirectory/name; the same name gives the same object.</summary>
        public T Load<T>(string name)
        {
            if (loaded.TryGetValue(name, out object asset)) { return (T)asset; }
            string wanted = Path.Combine(AppContext.BaseDirectory, RootDirectory, name.Replace('\\', '/'));
            string folder = Path.GetDirectoryName(wanted);
            string path = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.Combine(folder, Path.GetFileNameWithoutExtension(f)) == wanted)
                : null;
            if (path == null) { throw new ContentLoadException("File not found: " + name); }
            asset = typeof(T) == typeof(Texture2D) ? Texture2D.FromPng(path) : Activator.CreateInstance(typeof(T), true);
            loaded[name] = asset;
            return (T)asset;
        }
    }
}
