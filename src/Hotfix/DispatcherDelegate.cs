/*
 * Parameterless delegate signatures for game events, boolean dispatch conditions and timer
 * callbacks.
 */
using UnityEngine;

namespace Hotfix
{
    public delegate void GameEventDelegate();
    public delegate bool GameDispatcherConditionDelegate();
    public delegate void TimerDelegate();
}
