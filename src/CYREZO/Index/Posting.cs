/*
 * Declares an empty sealed class with only a public parameterless constructor.
 */
using System;

namespace CYREZO.Index
{
    public sealed class Posting
    {
        public Posting()
        {
        }
    }
}
