// Stand-in for the Unity engine: InputField.

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Password,
        }

        public string text = "";
        public ContentType contentType;

        /// <summary>
        /// Only selects the field here; Unity also starts text editing.
        /// </summary>
        public void ActivateInputField()
        {
            Select();
        }
    }
}
