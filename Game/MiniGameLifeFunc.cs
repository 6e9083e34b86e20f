/*
 * Forwards this GameObject's Unity lifecycle callbacks to public delegates, so other code can
 * attach logic through AddOrRemoveAction without writing its own MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.Events;
public class MiniGameLifeFunc : MonoBehaviour
{
    public UnityAction onStart;
    public UnityAction onUpdate;
    public UnityAction onFixedUpdate;
    public UnityAction onLateUpdate;
    public UnityAction onEnable;
    public UnityAction onDisable;
    public UnityAction onDestory;

    /// <summary>
    /// Start runs once before this component's first Update, so START actions added before then
    /// still fire, but ones added after Start has run never do.
    /// </summary>
    private void Start()
    {
        onStart?.Invoke();
    }
    private void Update()
    {
        // Delegates are immutable, so a subscriber that removes itself while running does not stop
        // the rest of this frame's invocation list.
        onUpdate?.Invoke();
    }
    private void FixedUpdate()
    {
        onFixedUpdate?.Invoke();
    }
    private void LateUpdate()
    {
        onLateUpdate?.Invoke();
    }
    private void OnEnable()
    {
        // On an active object AddComponent runs OnEnable before returning, so ENABLE actions added
        // right after adding this component miss the first enable and fire from the next one on.
        onEnable?.Invoke();
    }
    private void OnDisable()
    {
        onDisable?.Invoke();
    }
    /// <summary>
    /// On destroy the onDestory subscribers run, then every delegate is cleared.
    /// </summary>
    private void OnDestroy()
    {
        onDestory?.Invoke();
        // Clearing after the invoke drops the delegates' references to subscriber objects once
        // this component is gone.
        onStart = null;
        onUpdate = null;
        onFixedUpdate = null;
        onLateUpdate = null;
        onEnable = null;
        onDisable = null;
        onDestory = null;
    }

    /// <summary>
    /// Adding the same func twice makes it run twice per callback; removing takes off one
    /// occurrence and does nothing if it is absent; an enum value with no case is ignored.
    /// </summary>
    public void AddOrRemoveAction(E_LifeFunction_Type lifeType, UnityAction func, bool isAdd = true)
    {
        switch (lifeType)
        {
            case E_LifeFunction_Type.START:
                if (isAdd)
                    onStart += func;
                else
                    onStart -= func;
                break;
            case E_LifeFunction_Type.UPDATE:
                if (isAdd)
                    onUpdate += func;
                else
                    onUpdate -= func;
                break;
            case E_LifeFunction_Type.LATEUPDATE:
                if (isAdd)
                    onLateUpdate += func;
                else
                    onLateUpdate -= func;
                break;
            case E_LifeFunction_Type.FIXEDUPDATE:
                if (isAdd)
                    onFixedUpdate += func;
                else
                    onFixedUpdate -= func;
                break;
            case E_LifeFunction_Type.ENABLE:
                if (isAdd)
                    onEnable += func;
                else
                    onEnable -= func;
                break;
            case E_LifeFunction_Type.DISABLE:
                if (isAdd)
                    onDisable += func;
                else
                    onDisable -= func;
                break;
            case E_LifeFunction_Type.DESTROY:
                if (isAdd)
                    onDestory += func;
                else
                    onDestory -= func;
                break;
        }
    }
}
