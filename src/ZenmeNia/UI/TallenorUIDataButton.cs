namespace ZenmeNia
{
    /// <summary>The Tallenor name of CocoUIDataButton (an open generic can't be aliased).</summary>
    public class TallenorUIDataButton<Button, Data> : CocoUIDataButton<Button, Data> where Button : CocoUIDataButton<Button, Data>
    {
    }
}
