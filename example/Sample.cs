using System;

namespace Example
{
    /// <summary>
    /// A row of the Sample table.
    /// </summary>
    public record Sample(Guid Id, DateTime Created, DateTimeOffset Stamp, TimeSpan Duration);
}
