/*
 * Declares an object that raises a Click event without event data.
 */
using System;

namespace AlnoNo.Bindings
{
    public interface IClickable
    {
        event EventHandler Click;
    }
}
