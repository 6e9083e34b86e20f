/// <summary>
/// Lists Unity life-cycle stages, from start through the per-frame updates to destruction.
/// </summary>
public enum E_LifeFunction_Type
{
    START,
    UPDATE,
    LATEUPDATE,
    FIXEDUPDATE,
    ENABLE,
    DISABLE,
    DESTROY,
}
