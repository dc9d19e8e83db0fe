/*
 * Contract for types that raise a CheckedChanged event with a value of type T.
 */
using System;
namespace AlnoNo.Droid.Widgets.Toggle
{
    public interface ICheckedChangable<T>
    {
        event EventHandler<T> CheckedChanged;
    }
}
