/// <summary>
/// Life cycle of a panel on UIManager's stack: entered when pushed, paused and resumed while another
/// panel lies on top, exited when popped.
/// </summary>
public interface IPanelBase
{
    void OnEnter();
    void OnPause();
    void OnResume();
    void OnExit();
}
