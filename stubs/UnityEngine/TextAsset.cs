// Stand-in for the Unity engine: TextAsset, a text file of an asset bundle.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
