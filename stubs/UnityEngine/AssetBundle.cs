// Stand-in for the Unity engine: AssetBundle. A bundle is a folder of files, one asset a file, named
// by the file's name with or without its extension: text files are TextAssets, "<name>.<TypeName>"
// holds a ScriptableObject as JSON, ".png" is a Texture2D (or Sprite), the file "AssetBundleManifest"
// is the manifest, sounds and atlases are blank art, and anything else is a blank placeholder
// GameObject unless the host registered a built object in its place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly string[] textExtensions = { ".txt", ".lua", ".json", ".bytes", ".xml", ".csv" };
        private static readonly string[] soundExtensions = { ".wav", ".ogg", ".mp3" };

        private string folder;
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { folder = path, name = Path.GetFileName(path) };
        }

        /// <summary>
        /// Empty body: unlike Unity, which unloads every loaded bundle, nothing is released here
        /// and the argument is ignored.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
        }

        /// <summary>
        /// Only clears this bundle's cache and ignores the flag; Unity also unloads the bundle
        /// itself and, when the flag is true, destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            string file = Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase))
                ?? Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            Object asset = Load(file);
            if (type == typeof(Sprite) && asset is Texture2D texture)
            {
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public Object[] LoadAllAssets()
        {
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(Load).ToArray();
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        /// <summary>
        /// Loads at once, so isDone is already true on return; Unity finishes the load
        /// asynchronously.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true };
        }

        private Object Load(string file)
        {
            Object asset;
            if (assets.TryGetValue(file, out asset)) return asset;
            string fileName = Path.GetFileName(file);
            string assetName = Path.GetFileNameWithoutExtension(file);
            string extension = Path.GetExtension(file).ToLowerInvariant();
            GameObject built;
            Type scriptable = extension.Length > 1 ? FindScriptableType(Path.GetExtension(file).Substring(1)) : null;
            if (Engine.bundleObjects.TryGetValue(name + "/" + assetName, out built))
            {
                asset = built;
            }
            else if (fileName == "AssetBundleManifest")
            {
                asset = new AssetBundleManifest(File.ReadAllText(file));
            }
            else if (textExtensions.Contains(extension))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (extension == ".png")
            {
                var texture = new Texture2D(1, 1);
                texture.LoadImage(File.ReadAllBytes(file));
                asset = texture;
            }
            else if (soundExtensions.Contains(extension))
            {
                asset = new AudioClip();
            }
            else if (extension == ".spriteatlas")
            {
                asset = new SpriteAtlas();
            }
            else if (scriptable != null)
            {
                asset = ScriptableObject.CreateInstance(scriptable);
                JsonConvert.PopulateObject(File.ReadAllText(file), asset);
            }
            else
            {
                asset = Engine.BuildAsset(() => new GameObject(assetName));
            }
            asset.name = assetName;
            assets[file] = asset;
            return asset;
        }

        private static Type FindScriptableType(string typeName)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    Type found = assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(ScriptableObject).IsAssignableFrom(t));
                    if (found != null) return found;
                }
                catch (System.Reflection.ReflectionTypeLoadException)
                {
                }
            }
            return null;
        }
    }
}
