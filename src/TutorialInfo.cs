/// <summary>One FTUE step as analytics reports it: its index and whether it is mandatory.</summary>
public class TutorialInfo
{
    public int Index;
    public bool IsMandatory;

    public TutorialInfo(int index, bool isMandatory = true)
    {
        Index = index;
        IsMandatory = isMandatory;
    }
}
