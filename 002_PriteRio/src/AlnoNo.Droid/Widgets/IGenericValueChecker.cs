/*
 * Contract that takes a read-only list of values and returns a read-only list of objects.
 */
using System.Collections.Generic;

namespace AlnoNo.Droid.Widgets
{
    public interface IGenericValueChecker
    {
        IReadOnlyList<object> CheckValues(IReadOnlyList<object> values);
    }
}
