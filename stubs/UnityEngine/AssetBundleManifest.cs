// Stand-in for the Unity engine: AssetBundleManifest, read from text: one line
// "bundle: dependency, dependency" a bundle; a bundle with no line has no dependency.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                dependencies[line.Substring(0, colon).Trim()] = line.Substring(colon + 1)
                    .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).ToArray();
            }
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var pending = new Queue<string>(new[] { assetBundleName });
            while (pending.Count > 0)
            {
                string[] direct;
                if (!dependencies.TryGetValue(pending.Dequeue(), out direct)) continue;
                foreach (string dependency in direct.Where(d => !all.Contains(d)))
                {
                    all.Add(dependency);
                    pending.Enqueue(dependency);
                }
            }
            return all.ToArray();
        }
    }
}
