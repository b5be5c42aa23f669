// Stands in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (Anti-Cheat Toolkit): an int kept XOR-masked
// in memory so that a memory scanner does not find the plain value.
using System.Threading;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static int lastKey = 0x2C5E9A17;

        // Key 0 with hidden value 0 is the default: zero.
        int currentCryptoKey;
        int hiddenValue;

        ObscuredInt(int value)
        {
            currentCryptoKey = NewKey();
            hiddenValue = value ^ currentCryptoKey;
        }

        // Each value gets its own key, so equal values look different in memory.
        static int NewKey()
        {
            int k = Interlocked.Add(ref lastKey, 0x61C88647);
            return k == 0 ? 1 : k;
        }

        int GetDecrypted()
        {
            return hiddenValue ^ currentCryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.GetDecrypted();
        }

        public override string ToString()
        {
            return GetDecrypted().ToString();
        }
    }
}
