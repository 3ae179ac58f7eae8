using UnityEngine;

/// <summary>
/// Interface for receiving gaze events through GvrPointerPhysicsRaycaster.
/// Scripts that implement this interface should be attached to the object that will be
/// gazed at.
/// </summary>
public interface IGvrGazeResponder {
    /// <summary>
    /// No arguments are given, so implementers receive no pointer or hit data.
    /// </summary>
    void OnGazeEnter();
    void OnGazeExit();
    void OnGazeTrigger();
}
