// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                var behaviour = this as MonoBehaviour;
                if (behaviour == null || !go.InScene || !go.activeInHierarchy) return;
                if (value) Engine.Wake(new System.Collections.Generic.List<Component> { behaviour });
                else behaviour.Disable(false);
            }
        }
    }
}
