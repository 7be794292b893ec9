/*
 * Resolves a command module from the service provider, builds its command and attaches it under
 * the given root command.
 */
using System.CommandLine;
using QuavaVia;
using Microsoft.Extensions.DependencyInjection;

public static class CommandExtensions
{
	public static void AddCommandModule<T>(this Command root, IServiceProvider provider) where T : ICommandModule
	{
		var module = provider.GetRequiredService<T>();
		var command = module.Create();
		root.AddCommand(command);
	}
}
