namespace GTLink.Tools
{
    /// <summary>Named by a few components' usings (alias TUtility); holds nothing yet.</summary>
    public static class Utility
    {
    }
}
