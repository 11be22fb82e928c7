namespace StaRTS.Utils.Scheduling
{
    public delegate void TimerDelegate(uint id, object cookie);
}
