/*
 * Supplies the application's name, version text and build date.
 */
using System;

namespace AlnoNo.Services
{
    public interface IApplicationInformationService
    {
        string GetName();

        string GetVersion();

        DateTime GetBuildDate();
    }
}
