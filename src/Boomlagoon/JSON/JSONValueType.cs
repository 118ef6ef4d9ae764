using System;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// JSONValueType stores what kind of type the JSONValue is
    /// at the moment
    /// </summary>
    public enum JSONValueType
    {
        /// <summary>
        /// Values run from 0 in declaration order, so an unset JSONValueType reads as String, not
        /// Null.
        /// </summary>
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
