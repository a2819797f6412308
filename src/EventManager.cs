/*
 * Declares an event manager whose constructor, Init and Run(currentTime) have empty bodies and do
 * nothing when called.
 */
using UnityEngine;
using DG.Tweening;

public class EventManager
{
    public EventManager () {
    }
    public void Init() {
    }
    public void Run(int currentTime) {
    }
}
