namespace Wit
{
  // Anything that writes itself to a WitOctetsStream and reads itself back, field by field.
  public abstract class WitMarshal
  {
    public abstract WitOctetsStream Marshal(WitOctetsStream rhsOS);
    public abstract WitOctetsStream Unmarshal(WitOctetsStream rhsOS);
  }
}
