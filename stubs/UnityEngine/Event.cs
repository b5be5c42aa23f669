// Stands in for UnityEngine.Event: the GUI event of the current OnGUI pass, which a button can use up.
namespace UnityEngine
{
    public class Event
    {
        internal bool used;

        public static Event current = new Event();

        public void Use()
        {
            used = true;
        }
    }
}
