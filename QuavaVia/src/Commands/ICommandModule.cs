/*
 * Contract for a unit that builds one command-line Command.
 */
using System.CommandLine;

namespace QuavaVia.Commands;

public interface ICommandModule
{
    Command Create();
}
