namespace AlnoNo.ViewModels.Projects
{
    /// <summary>
    /// Why an entered project name is refused.
    /// </summary>
    public enum ProjectNameErrorType
    {
        NoError,
        EmptyError,
        ComflictError,

        /// <summary>
        /// Aliases share the values of EmptyError and ComflictError, so either name matches the
        /// same value.
        /// </summary>
        EmptyName = EmptyError,
        ProjectAlreadyExists = ComflictError
    }
}
