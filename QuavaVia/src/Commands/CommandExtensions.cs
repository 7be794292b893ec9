/*
 * Resolves command module T from the service provider, asks it to build its Command and attaches
 * that to the root; an unregistered T throws.
 */
using System.CommandLine;
using Microsoft.Extensions.DependencyInjection;

namespace QuavaVia.Commands;

public static class CommandExtensions
{
    public static void AddCommandModule<T>(this Command root, IServiceProvider provider)
        where T : ICommandModule
    {
        var module = provider.GetRequiredService<T>();
        var cmd = module.Create();
        root.AddCommand(cmd);
    }
}
