/*
 * Contract for transition effects: TransitionManager calls StartEffect, loads the next scene in
 * its callback, then calls EndEffect.
 */
using UnityEngine;

public abstract class TransitionBase : MonoBehaviour
{
    public abstract void StartEffect(System.Action complete);
    public abstract void EndEffect(System.Action complete);
}
