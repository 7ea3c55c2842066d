// Stands in for the FingerGestures plugin's gesture data (global namespace) that the game's DragGestureSignal and
// PinchGestureSignal carry: the phase, the finger position and, for a drag, the move since the last event.
// Whoever plays the user fills them and dispatches the signal.
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class Gesture
{
    public Vector2 Position { get; set; }
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; set; }
}

public class PinchGesture : ContinuousGesture
{
}
