namespace VelteLix
{
    // A watcher of one field: called with the object whose field changed, and its old and new values.
    public delegate void PropertyChangePointer(object target, object oldValue, object newValue);
}
