/*
 * Subscribers register on ReceiveEvent. OnReceived wraps a receive StateObject in ReceiveEventArgs
 * and raises the event with this handler as sender. SocketClient owns one handler and calls it for
 * each received chunk.
 */
using System;
using System.Collections.Concurrent;

namespace VALRAFEN.Base
{
    public delegate void ReceivedEvent(object sender, ReceiveEventArgs e);

    public class ReceiveEventHandler
    {
        public event ReceivedEvent ReceiveEvent;

        public virtual void OnReceived(StateObject so)
        {
            // With no subscribers, the received data is simply not delivered anywhere.
            if (ReceiveEvent != null)
            {
                ReceiveEvent(this, new ReceiveEventArgs(so));
            }
        }
    }

    public class ReceiveEventArgs : EventArgs
    {
        public StateObject stateobject { get; private set; }

        public ReceiveEventArgs(StateObject stateobject)
        {
            this.stateobject = stateobject;
        }
    }
}
