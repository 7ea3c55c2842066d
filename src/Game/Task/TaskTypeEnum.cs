namespace Game.Task
{
    /// <summary>
    /// The kinds of task a mission holds. The names read by the scenes stand for the types that the
    /// missions are created with: the secondary dress-up, the spa and the makeup scenes' names are the
    /// same values as Bridesmaids/BestMan, Spa/Spa_boy and BeautyArtist/BeautyArtist_boy.
    /// </summary>
    public enum TaskType
    {
        None,
        BridalSaloon,
        GroomSaloon,
        Bridesmaids,
        BestMan,
        BeautyArtist,
        BeautyArtist_boy,
        Venue,
        ThanksCard,
        DJs,
        Cake,
        Spa,
        Spa_boy,

        BridalSaloon_Sec = Bridesmaids,
        GroomSaloon_Sec = BestMan,
        SPA = Spa,
        Barbecue = Spa_boy,
        MAKEUP_GIRL = BeautyArtist,
        MAKEUP_BOY = BeautyArtist_boy,
    }
}
