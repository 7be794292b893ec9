/*
 * Contract for a unit that builds one command-line command for registration.
 */
using System.CommandLine;

public interface ICommandModule
{
    Command Create();
}
