namespace Game.FTUE
{
    /// <summary>The first-time guide's main steps, in play order.</summary>
    public enum FtueStep
    {
        Non,
        Ftue_DU,
        Ftue_MU,
        Ftue_Office_ToWedding,
        Ftue_Wedding,
        Ftue_ResultPanel,
        Ftue_LeaderBoard,
        Ftue_Office_ToCard,
        Ftue_ThankUCard,
    }

    /// <summary>The single hints inside a guide step.</summary>
    public enum FtueSubStep
    {
        Non,
        FtueSub_office_task1,
        FtueSub_office_task2,
        FtueSub_office_task3,
        FtueSub_office_meet,
        FtueSub_office_calender,
        FtueSub_office_rank,
        FtueSub_office_Dance,
        FtueSub_dressup_item,
        FtueSub_dressup_item_boy,
        FtueSub_dressup_boy,
        FtueSub_dressup_vbutton,
        FtueSub_dance_type,
        FtueSub_dance_dancer,
        FtueSub_dance_gobutton,
        FtueSub_card_item,
        FtueSub_card_vbutton,
    }

    /// <summary>The story cut-ins the guide shows.</summary>
    public enum FtueStoryStep
    {
        Non,
        FtueStory_intro1,
        FtueStory_guessing,
    }
}
