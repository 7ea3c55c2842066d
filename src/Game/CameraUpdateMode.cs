namespace Game
{
    /// <summary>Where a camera animation drives the camera: after the normal update, or in the physics step.</summary>
    public enum CameraUpdateMode
    {
        Normal,
        AnimatePhysics,
    }
}
