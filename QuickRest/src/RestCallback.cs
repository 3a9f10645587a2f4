namespace QuickRest
{
    /// <summary>
    /// A callback that RestOperation runs, with no arguments, once the operation completes.
    /// </summary>
    public delegate void RestCallback();
}
