using UnityEngine;
using DockStation;

public class MGame : Module, ICore
{
	public GameObject screenGame;

	protected override void Awake()
	{
        base.Awake();
	}

	#region Initialization

	protected override bool Initialization()
	{
        bool result = true;
		// Starts true and ANDs in each step, so any step that returns false makes the whole
		// initialization false.
		result &= base.Initialization();
		return result;
	}

	#endregion

    public override void LaunchModule()
    {
        base.LaunchModule();
    }

	#region Processing

	#endregion

	#region Interaction with the parent

	string[] ICore.GetListOfUsedDirectives()
	{
		return listOfCoreDerectives;
	}

    /// <summary>
    /// The method may be invoked from the other program part [thesumn of the program] across the program 
    /// Метод может быть вызван из любой части программы
    /// </summary>
    /// <param name="directive">directive from listOfDerectives</param>
    void ICore.SendDirective(string directive)
	{
		// Forwards to a protected virtual method, so subclasses handle directives by overriding
		// that method instead of the interface member.
		SendDirective(directive);
	}

    /// <summary>
    /// Метод для реализации
    /// The method needs to be implemented in this class
    /// </summary>
    /// <param name="directive">directive from listOfDerectives</param>
    protected virtual void SendDirective(string directive)
	{
	}

    public virtual string[] listOfCoreDerectives
    {
        get
        {
            // Builds a new empty array on every read. Subclasses override this to list the
            // directives they handle.
            return new string[] { };
        }
    }
	#endregion
}
