/// <summary>
/// Lists three animator moments: state enter, state exit, and animation end.
/// </summary>
public enum AnimatorActionType
{
OnStateEnter,OnStateExit,OnAnimationEnd
}
