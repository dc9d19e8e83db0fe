namespace AlnoNo.ViewModels.Project
{
    /// <summary>
    /// The kinds of rows on the page where a project's name is entered.
    /// </summary>
    public enum ProjectEnterNameItemType
    {
        Input,
        SmallInput,
        Settings
    }
}
