namespace VALRAFEN.Base
{
    public delegate void ReceivedEvent(object obj, ReceiveEventArgs e);
}
