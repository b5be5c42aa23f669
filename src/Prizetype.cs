public enum Prizetype
{
    Gold,
    Diamond
}
