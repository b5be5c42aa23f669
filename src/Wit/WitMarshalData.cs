namespace Wit
{
  // A structure nested inside a message.
  public abstract class WitMarshalData : WitMarshal
  {
    public abstract WitMarshalData Clone();
  }
}
