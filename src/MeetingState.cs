/// <summary>
/// Four states numbered 0 (Start) to 3 (Screen); Start is the default value.
/// </summary>
public enum MeetingState
{
	Start,
	SelectTask,
	Meeting,
	Screen
}
