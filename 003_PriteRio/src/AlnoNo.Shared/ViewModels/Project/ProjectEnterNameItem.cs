/*
 * Pairs an item type, fixed once at construction, with a key and an untyped value that both stay
 * writable.
 */
using System;

namespace AlnoNo.ViewModels.Project
{
    public class ProjectEnterNameItem
    {
        public ProjectEnterNameItem(ProjectEnterNameItemType type)
        {
            this.Type = type;
        }

        public ProjectEnterNameItemType Type { get; }

        public string Key { get; set; }

        public object Value { get; set; }
    }
}
