namespace VelteLix
{
    // Sent to the "NotifyReceiver" object by TaskProcessNotify and TaskFinishNotify.
    public class NotifyData
    {
        public NotifyType Type;
        public string TaskName = string.Empty;
        public int CurCount;
        public int ObjectCount;
        public int Gold;
        public int TaskIcon;
    }
}
