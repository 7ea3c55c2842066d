/*
 * Parameterless StrangeIoC signal; Dispatch only notifies listeners and carries no data.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Game.Task
{
    public class LevelUpUIUpdateSignal : Signal
    {
        public LevelUpUIUpdateSignal()
        {

        }
    }
}
