/*
 * Names the three HTTP methods, each with an explicit fixed integer value.
 */
namespace Facebook {
    internal enum HttpVerb {
        GET = 0,
        POST = 1,
        DELETE = 2,
    }
}
