/// <summary>
/// Key of the talent table: a talent id together with one of its levels.
/// </summary>
public struct InnateKey
{
    public int id;
    public int level;

    public InnateKey(int id, int level)
    {
        this.id = id;
        this.level = level;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is InnateKey))
        {
            return false;
        }
        InnateKey other = (InnateKey)obj;
        return id == other.id && level == other.level;
    }

    public override int GetHashCode()
    {
        return id * 397 ^ level;
    }

    public override string ToString()
    {
        return id + "-" + level;
    }
}
