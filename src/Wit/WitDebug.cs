using System;

namespace Wit
{
  public static class WitDebug
  {
    public static void Log(object pMsg)
    {
      // Every line gets the "[Wit] " prefix, so the output can be filtered.
      Console.WriteLine("[Wit] " + pMsg);
    }
  }
}
