using strange.extensions.signal.impl;

namespace Game.Wedding
{
    /// <summary>
    /// 婚纱相关的信号
    /// </summary>
    public static class WeddingSignals
    {
        // 完成环节
        public static Signal<WeddingSceneStep> StepCompleteSingal = new Signal<WeddingSceneStep>();
        // 退回上一步
        public static Signal<WeddingSceneStep> StepBackSingal = new Signal<WeddingSceneStep>();
        // 完成婚礼
        public static Signal WiddingGameFinishSingal = new Signal();

        //载入完成
        public static Signal WiddingLoadingFinishSingal = new Signal();

        //相册中的图片删除
        public static Signal WiddingPhotoDeleteSingal = new Signal();
    }
}
