/*
 * Map-scene state: the current meeting state in a change-detecting wrapper, the state it replaced,
 * and a haveShowRateUs flag that starts false.
 */
using ZenmeNia;

public class MapSceneData
{
    private TallenorDetectableValue<MeetingState> curMeetingState;
    
    private MeetingState _lastMeetingState;

    public bool haveShowRateUs = false;
    
    public MapSceneData()
    {
        InitStateData();
    }

    public MeetingState CurMeetingState
    {
        get => curMeetingState.Value;
        set
        {
            // Recorded on every assignment, even if the same value is set again, so
            // LastMeetingState can equal CurMeetingState; before any assignment it is
            // default(MeetingState).
            _lastMeetingState = curMeetingState.Value;
            curMeetingState.Value = value;
        }
    }
    
    public MeetingState LastMeetingState => _lastMeetingState;
    
    private void InitStateData()
    {
        curMeetingState = new TallenorDetectableValue<MeetingState>(MeetingState.Start);
        curMeetingState.onValueChanged += OnStateChange;
    }
    
    private void OnStateChange(MeetingState state)
    {
        
    }
}
