namespace BrariBex
{
    /// <summary>
    /// Internal class with no members in its own namespace, separate from
    /// DALROTIA.CommonControls.Panel.
    /// </summary>
    internal class Panel
    {
        public Panel()
        {
        }
    }
}
