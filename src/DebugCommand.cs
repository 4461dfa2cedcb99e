/*
 * Pairs a console command's id, description and usage text with an action to run; the base class
 * holds only the read-only text that the console lists, and the subclass adds Invoke, which runs
 * the stored action.
 */
using UnityEngine;


public class DebugCommandBase
{
    private string _commandId;
    private string _commandDescription;
    private string _commandFormat;

    public string commandId { get { return _commandId; } }
    public string commandDescription { get { return _commandDescription; } }
    public string commandFormat { get { return _commandFormat; } }

    public DebugCommandBase(string id, string description, string format)
    {
        _commandId = id;
        _commandDescription = description; 
        _commandFormat = format;
    }
}
                                                    public class DebugCommand : DebugCommandBase
{
    private System.Action command;
    
    public DebugCommand(string id, string description, string format, System.Action command) : base(id, description, format)
    {
        this.command = command;
    }

    public void Invoke()
    {
        // Throws if the command was built with a null action.
        command.Invoke();
    }
}
