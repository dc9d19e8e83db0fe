/*
 * Flattens a tree of program items. Items failing the predicate are dropped together with their
 * children, and a matching group is replaced by whatever its children yield, so groups themselves
 * are never returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlnoNo.ViewModels.Projects
{
    public static class ProgramItemExtensions
    {
        public static IEnumerable<ProgramItem> Query(this IEnumerable<ProgramItem> collection, Func<ProgramItem, bool> predicate)
        {
            foreach (var item in collection.Where(predicate))
            {

                if (item.Items != null)
                {
                    // The recursion applies the same predicate at every depth, and an empty group
                    // yields nothing.
                    foreach (var result in item.Items.Query(predicate))
                    {
                        yield return result;
                    }
                    continue;
                }
                yield return item;
            }
        }
    }
}
