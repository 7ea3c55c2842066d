namespace ZenmeNia
{
    /// <summary>App-wide scene state: the current scene, the one before it, and the store questions the game answers.</summary>
    public class CocoGlobalData
    {
        public static bool m_GamePlayIsStarted = false;

        public CocoSceneID CurSceneID = CocoSceneID.None;
        public CocoSceneID FrontSceneID = CocoSceneID.None;

        public CocoGlobalData()
        {
            Init();
        }

        protected virtual void Init()
        {
        }

        /// <summary>The scene the player came back from.</summary>
        public CocoSceneID BackToSceneID
        {
            get { return FrontSceneID; }
        }

        public virtual bool IAPButtonShowMainStore(CocoStoreID storeId)
        {
            return true;
        }

        /// <summary>Clears what was unlocked by watched videos for the visit.</summary>
        public virtual void ClearRvRelease()
        {
        }
    }

    /// <summary>App-wide records kept across scenes (the framework's part of the saved records).</summary>
    public class CocoGlobalRecordModel
    {
    }
}
