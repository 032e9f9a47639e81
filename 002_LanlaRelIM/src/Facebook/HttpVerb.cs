namespace Facebook
{
    /// <summary>
    /// HTTP verbs used for requests.
    /// </summary>
    internal enum HttpVerb
    {
        /// <summary>
        /// The values run from zero, so a default HttpVerb is GET.
        /// </summary>
        GET = 0,
        POST = 1,
        DELETE = 2
    }
}
