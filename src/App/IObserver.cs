/*
 * Observer contract: takes IMessage instances through OnMessage and exposes a list of integer
 * message IDs.
 */
using System;
using System.Collections.Generic;

namespace App
{
    public interface IObserver
    {
        void OnMessage(IMessage message);
        List<int> MessageList { get; }
    }
}
